/*
 * Wraps an AudioSource that plays one voice clip at a time and reports when it ends. Play raises a
 * playing flag, and Update polls the source each frame until it stops, then dispatches
 * UNDUCK_MUSIC once and clears the flag.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class VoiceView : View
	{
		public static readonly string UNDUCK_MUSIC = "UNDUCK_MUSIC";
		[Inject]
		public IEventDispatcher dispatcher {get; set;}
		public AudioSource audioSource;
		private bool playing;

		public void init()
		{
			if(audioSource == null)
			{
				Debug.LogError("Must provide an AudioSource refernce to " + this.GetType());
			}
			else
			{
				this.audioSource.playOnAwake = false;
			}

			this.playing = false;
		}

		void Update()
		{
			if (this.playing) {
				if (!this.audioSource.isPlaying) {
					this.dispatcher.Dispatch (UNDUCK_MUSIC);
					this.playing = false;
				}
			}
		}

		public void Set(AudioClip clip)
		{
			this.audioSource.clip = clip;
		}

		public void Play()
		{
			this.audioSource.Play ();
			this.playing = true;
		}
	}
}
