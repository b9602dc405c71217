/*
 * Plays the model's last audio clip on this object's AudioSource, whether asked through the global
 * dispatcher or called directly. It raises COMPLETE when playback ends or when nothing could be
 * played, and it detects the end by polling in Update.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class VoiceClipView : View
	{
		[Inject]
		public IEventDispatcher dispatcher{ get; set;}
		[Inject]
		public IAdvModel model {get; set;}
		public static string COMPLETE = "COMPLETE";

		private AudioSource asrc;
		private bool playing = false;

		public void init()
		{
			// Both global events reuse PlayClip; these listeners are added on the shared
			// Dispatcher instance, not the injected one.
			VIEW.RENRODEX.Common.Model.Dispatcher.Instance.AddListener("PLAY_AUDIO_FOR_ANIMATION", PlayClip);
			VIEW.RENRODEX.Common.Model.Dispatcher.Instance.AddListener("PLAY_AUDIO_FOR_SUBTITLE", PlayClip);

   			asrc = this.GetComponent<AudioSource>();
            if( asrc == null )
			{
				asrc = this.gameObject.AddComponent<AudioSource>();
            }
		}

		private void Update()
		{
			// The playing flag makes COMPLETE fire once per PlayClip: it is cleared on the first
			// frame the source is no longer playing.
			if(asrc != null && playing)
			{
				if(!asrc.isPlaying)
				{
					playing = false;
					dispatcher.Dispatch(COMPLETE);
				}
			}
		}

		public void PlayClip()
		{
			if( VIEW.RENRODEX.Common.Model.Globals.Instance.Get<bool>("prefs.voiceEnabled") && model.lastAudio != null )
			{
				playing = true;
				asrc.Stop();
				asrc.clip = model.lastAudio;
				asrc.Play();
			}
			else
			{
				// With voice off or no clip, COMPLETE is raised at once so callers still get a
				// completion.
				dispatcher.Dispatch(COMPLETE);
			}
		}
	}
}
