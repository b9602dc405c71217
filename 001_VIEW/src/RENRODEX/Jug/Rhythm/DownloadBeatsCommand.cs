/*
 * Downloads the beats file named by the event's url argument, stores its text on the rhythm model
 * and dispatches COMMAND_SETUP_SEQUENCE. If the download fails, it dispatches COMMAND_QUIT
 * instead.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DownloadBeatsCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView{ get; set; }

		[Inject]
		public IRhythmModel model{ get; set; }

		[Inject]
		public IDownloadService service{ get; set; }

		private string url;

		public override void Execute()
		{
			string[] args = evt.data as string[];
			if(args == null || args.Length == 0)
			{
				Debug.LogError("Must provide args to " + GetType());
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
				return;
			}
			url = args[1];
			// The command stays retained until the matching completion arrives through the
			// service's dispatcher.
			Retain();
			service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
			service.RequestRelativePath(url);
		}

		private void OnDownloadComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			DownloadVO vo = evt.data as DownloadVO;
			// The service dispatcher is shared, so only the completion for this url releases the
			// command and removes the listener.
			if(vo != null && vo.url == url)
			{
				Release();
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				if(vo.www == null)
				{
                    Debug.LogError("Could not download beats");
					dispatcher.Dispatch("COMMAND_QUIT");
					return;
				}

				model.beats = vo.www.text;
				dispatcher.Dispatch("COMMAND_SETUP_SEQUENCE");
			}
		}
	}
}
