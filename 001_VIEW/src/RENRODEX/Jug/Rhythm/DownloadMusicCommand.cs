/*
 * Downloads the music file named by the event's url argument and stores it on the rhythm model as
 * an AudioClip. Every failure (bad arguments, an empty url, a failed download, or a file that
 * yields no clip) logs an error and sets the model's music to null. Success dispatches nothing.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DownloadMusicCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView{ get; set; }

		[Inject]
		public IRhythmModel model{ get; set; }

		[Inject]
		public IAudioDownloadService service{ get; set; }

		private string url;

		public override void Execute()
		{
			string[] args = evt.data as string[];
			if(args == null || args.Length == 0)
			{
				Debug.LogError("Must provide args to " + GetType());
				model.music = null;
				return;
			}

			// determine if it has desired num of args
			int minArgs = 2;

			// Exactly two arguments are required: the first is used as the command name in the
			// usage message, and the second is the url.
			if(args.Length != minArgs)
			{
				Debug.LogError("Incorrect number of args\n"+
				               "Usage: " + args[0] + " [url]");
				model.music = null;
				return;
			}
			url = args[1];
			if(string.IsNullOrEmpty(url))
			{
				Debug.LogError("No music url provided");
				model.music = null;
				return;
			}

			// The command stays retained until the completion for this url arrives; completions
			// for other urls on the shared service dispatcher are ignored.
			Retain();
			service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
			service.RequestRelativePath(url);
		}

		private void OnDownloadComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			DownloadVO vo = evt.data as DownloadVO;
			if(vo != null && vo.url == url)
			{
				Release();
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				if(vo.www == null)
				{
                    Debug.LogError("Could not download music");
					model.music = null;
					return;
				}

				// Decodes the download as a non-3D clip, without streaming.
				AudioClip clip = vo.www.GetAudioClip(false, false);
				if(clip == null)
				{
					Debug.LogError("Music URL does not point to valid music file");
					model.music = null;
					return;
				}
				model.music = clip;
			}
		}
	}
}
