/*
 * Plays the vocab clip for the rhythm model's current target and ducks music while it plays. On
 * CURRENT_TARGET_CHANGED the clip is looked up and, if found, played with duckMusic set. The view
 * dispatches UNDUCK_MUSIC once playback ends, and the flag is cleared. A target with no clip
 * leaves the music and any current voice playback untouched.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Rhythm;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class VoiceMediator : EventMediator
	{
		[Inject]
		public VoiceView view { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IVocabAudioModel vocabAudioModel { get; set; }

		public override void OnRegister()
		{
			this.view.init ();
			this.model.dispatcher.AddListener ("CURRENT_TARGET_CHANGED", OnChange);
			this.view.dispatcher.AddListener (VoiceView.UNDUCK_MUSIC, OnUnduck);
		}

		public override void OnRemove()
		{
			this.model.dispatcher.RemoveListener ("CURRENT_TARGET_CHANGED", OnChange);
			this.view.dispatcher.RemoveListener (VoiceView.UNDUCK_MUSIC, OnUnduck);
		}

		private void OnChange()
		{
			AudioClip clip = this.vocabAudioModel.Get (this.model.currentTargetId);
			if (clip != null) {
				this.view.Set (clip);
				this.view.Play ();
				OnDuck ();
			}
		}

		private void OnDuck()
		{
			this.model.duckMusic = true;
		}

		private void OnUnduck()
		{
			this.model.duckMusic = false;
		}
	}
}
