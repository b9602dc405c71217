/*
 * Fades an AudioSource's volume toward targetVolume by a linear step each frame in Update. init
 * finds the source, takes the base volume from SoundProperties or from the source itself, starts
 * playback at zero and aims at loadingVolume. The other methods only move the target.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AmbientAudioView : View
	{
		private float _duckVolume;
		private float originalVolume;
		private AudioSource asrc;
		/// <summary>
		/// A negative value means there is no target yet, so Update leaves the volume alone until
		/// init or a fade method runs.
		/// </summary>
		private float targetVolume = -1;

		public float duckedVolume
		{
			get
			{
				return _duckVolume;
			}
			set
			{
				// Clamped to 0..1 because it scales originalVolume: 0.5 with an original volume of
				// 0.8 ducks to 0.4.
				if (value > 1f)
				{
					_duckVolume = 1f;
				}
				else if (value < 0f)
				{
					_duckVolume = 0f;
				}
				else
				{
					_duckVolume = value;
				}
			}
		}

		public float loadingVolume{ get; set;}

		public float fadeTime{ get; set;}

		void Update()
		{

			if (targetVolume < 0)
			{
				return;
			}

			if (asrc != null)
			{
				float curr = asrc.volume;
				
				if (targetVolume != curr)
				{
					float stepSize = GetStepSize();
					
					if (targetVolume > curr)
					{
						curr += stepSize;
						// Clamping stops the step from overshooting the target.
						if (curr > targetVolume) curr = targetVolume;
					} 
					else
					{
						curr -= stepSize;
						if (curr < targetVolume) curr = targetVolume;
					}
					asrc.volume = curr;
				}
			}
		}

		public void setLoading(bool loading)
		{
			targetVolume = loading ? loadingVolume : originalVolume;
		}

		public void init()
		{
			asrc = GetComponent<AudioSource>();
			if (asrc == null)
			{
				Debug.LogError("Could not find AudioSource component on AmbientAudioView GameObject - Ambient Audio effects must have audio sources attached");
				return;
			}

			SoundProperties sp = GetComponent<SoundProperties>();
			if (sp != null)
			{
				originalVolume = sp.originalVolume;
			}
			else
			{
				originalVolume = asrc.volume;
			}

			targetVolume = loadingVolume;
			asrc.volume = 0f;
			asrc.Play();
		}

		public void FadeOut(bool toZero = false)
		{
			targetVolume = toZero ? 0 : duckedVolume * originalVolume;
		}
		
		public void FadeIn(bool toDucked = false)
		{
			targetVolume = toDucked ? (duckedVolume * originalVolume) : originalVolume;
		}

		private float GetStepSize()
		{
			// The step covers originalVolume every fadeTime seconds: 0.8 / 2 * 0.02 s gives 0.008
			// per frame, so a full fade takes 2 s. A zero or oversized result becomes 1, which
			// jumps straight to the target.
			float scaledVolume = originalVolume / fadeTime;
			float stepSize = scaledVolume * Time.deltaTime;
			if (stepSize > 1f || stepSize <= 0f)
			{
				stepSize = 1f;
			}
			return stepSize;
		}
	}
}
