/*
 * Handles replay requests for the last voiced line and reports audio completion. On
 * PLAY_LAST_AUDIO it restarts lip sync on the last face-animation actor, plays the stored clip
 * through VoiceClipView, or completes at once when voice is disabled. The view's COMPLETE event is
 * forwarded as RESPONSE_AUDIO_COMPLETE.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv 
{
	public class VoiceClipMediator : EventMediator
	{
		[Inject]
		public VoiceClipView view{ get; set;}
		[Inject]
		public IAdvModel model{ get; set;}
		[Inject]
		public IGameConfigModel gameConfigModel{ get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(VoiceClipView.COMPLETE, OnComplete);
			this.dispatcher.AddListener("PLAY_LAST_AUDIO", onReplay);
			view.init();
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(VoiceClipView.COMPLETE, OnComplete);
			this.dispatcher.RemoveListener("PLAY_LAST_AUDIO", onReplay);
		}

		private void onReplay()
		{
			if( Globals.Instance.Get<bool>("prefs.voiceEnabled") )
			{
				// Lip sync replay needs both the actor and the animation URL recorded in the
				// model; it bypasses the view, so this path does not raise the view's COMPLETE
				// event.
				if( model.lastFaceAnimActor != null && model.lastFaceAnimURL != null )
				{
					var lipSyncComponent = model.lastFaceAnimActor.gameObject.GetComponentInChildren<RogoDigital.Lipsync.LipSync>();
					lipSyncComponent.Stop(true);
					lipSyncComponent.Play( model.lastFaceAnimation, model.lastAudio );
				}
				else
				{
					this.view.PlayClip();
				}
			}
			else
			{
				// With voice disabled, completion is reported immediately instead of playing
				// anything.
				OnComplete(null);
			}
		}

		private void OnComplete(IEvent evt)
		{
			this.dispatcher.Dispatch("RESPONSE_AUDIO_COMPLETE");
		}
	}
}
