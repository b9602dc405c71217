/*
 * Replays the learner's recording, taken from the RECORDED_AUDIO global, when dispatched events
 * ask for it. A full replay seeks to the given start time. A word replay reads its start and stop
 * times from globals and silences the clip after the stop time before playing.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class AudioRepeat : MonoBehaviour 
	{
		private AudioSource audioSource;
		
		void Start() 
		{
			audioSource = GetComponent<AudioSource>();
			Dispatcher.Instance.AddListener<AudioPlayParams>("PLAY_REPEAT_AUDIO", OnPlayAudio);
			Dispatcher.Instance.AddListener("PLAY_REPEAT_WORD_AUDIO", OnPlayWord);
			Dispatcher.Instance.AddListener("STOP_REPEAT_AUDIO", OnStopAudio);
			
			Globals.Instance.AddListener<AudioClipContainer>(PronunciationVars.RECORDED_AUDIO, OnClipChanged, true);
			
		}
		
		public void OnClipChanged(AudioClipContainer clip)
		{
			audioSource.clip = clip.clip;
		}

		public void OnPlayAudio(AudioPlayParams audioPlayParams)
		{
			if (audioSource.isPlaying) 
			{
				audioSource.Stop ();
			}
			audioSource.time = audioPlayParams.start;
			audioSource.Play ();
		}

		public void OnStopAudio()
		{
			audioSource.Stop ();
		}

		private void OnPlayWord()
		{
			float start = Globals.Instance.Get<float>(PronunciationVars.REPLAY_START_TIME);
			float stop = Globals.Instance.Get<float>(PronunciationVars.REPLAY_STOP_TIME);

			//  Have to zero out the section we are not playing because you cannot disable the audio source in Unity5.

			int sampleTotal = audioSource.clip.samples;
			// Sample index of the stop time. For a mono clip at 16000 Hz with stop 1.5 s this is
			// 24000, so a 40000-sample clip gets 16000 zeroed samples. The write changes the
			// clip's own data, so later plays of that clip stay silent past this point.
			int sampleStop =  Mathf.RoundToInt(stop * audioSource.clip.frequency);
			
			int secondSize = sampleTotal - sampleStop;
			if(secondSize > 0)
			{
				float[] secondData = new float[secondSize];
				audioSource.clip.SetData(secondData, sampleStop);
			}
    
			if (audioSource.isPlaying) 
			{
				audioSource.time = start;
			}
			else
			{
				audioSource.Play ();
				audioSource.time = start;
			}
		}
	}
}
