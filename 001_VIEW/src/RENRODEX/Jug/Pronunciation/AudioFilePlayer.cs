/*
 * Plays the prompt audio for the current pronunciation item. When the TEXT_AUDIO global changes,
 * it drops the old clip and requests the new file, and the download callback installs the clip
 * only if it still matches the latest request. A PLAY_PROMPT_AUDIO request either marks playback
 * as pending until the download lands or hands the loaded clip to an AnimationRequest. Sound
 * itself starts only when PLAY_AUDIO_FOR_ANIMATION arrives. Every frame it publishes the playback
 * position to AUDIO_TIME, or -1 while silent, which LabelBackground reads for highlighting.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;


namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// <summary>
	/// Playback window in seconds; AudioRepeat uses start as its seek position, and AudioFilePlayer
	/// ignores both fields.
	/// </summary>
	public class AudioPlayParams
	{
		public float start;
		public float stop;
	}

	public class AudioFilePlayer : MonoBehaviour 
	{
		private AudioSource audioSource;
		/// <summary>
		/// Filename of the latest request; download results whose url differs from it are
		/// discarded.
		/// </summary>
		private string nextClip;
		/// <summary>
		/// Set when play was asked for before the clip arrived; the finally block clears it after
		/// every load attempt, whether it succeeded or failed.
		/// </summary>
		private bool playOnDLComplete = false;

		private void Start() 
		{
			audioSource = GetComponent<AudioSource>();
			Globals.Instance.Set (PronunciationVars.AUDIO_TIME, -1);
			Dispatcher.Instance.AddListener<AudioPlayParams>("PLAY_PROMPT_AUDIO", OnPlayAudio);

			Dispatcher.Instance.AddListener("PLAY_AUDIO_FOR_ANIMATION", OnAnimationSaysPlay);
			Dispatcher.Instance.AddListener("STOP_PROMPT_AUDIO", OnStopAudio);

			Globals.Instance.AddListener<string>(PronunciationVars.TEXT_AUDIO, OnClipChanged, true);
		}
		
		public void OnClipChanged(string filename)
		{
			nextClip = filename;
			
			if(audioSource.clip != null)
			{
				Object.Destroy(audioSource.clip);
				audioSource.clip = null;
			}
			
			if(!string.IsNullOrEmpty(filename))
			{
				AudioDownloadService.Instance.RequestRelativePath(filename, OnClipLoaded, OperationImportance.SCENE);
			}
		}

		private void OnClipLoaded(DownloadVO download)
		{
			if(download == null)
			{
				return;
			}

			if(download.url != nextClip)
			{
				return;
			}
			
			if(audioSource.clip != null)
			{
				Object.Destroy(audioSource.clip);
				audioSource.clip = null;
			}
		
			try
			{
				audioSource.clip = download.www.GetAudioClip(false, false);
				if(playOnDLComplete)
				{
					OnPlayAudio(new AudioPlayParams());
				}
			}
			catch (System.Exception ex)
			{
				string details = "Caught: audio didn't load.";
				if(!string.IsNullOrEmpty(download.url))
				{
					details += " url: " + download.url;
				}
				// These literal keys are the same strings as ACTIVITY_ID and CURRENT in
				// PronunciationVars.
				details += " activity "+Globals.Instance.Get<string>("runtime.pronunciation.activity");
				details += " index "+Globals.Instance.Get<string>("runtime.pronunciation.data.current");
				System.Exception jugEx = new System.Exception(details, ex);
				Debug.LogException(jugEx);
			}
			finally
			{
				playOnDLComplete = false;
			}
		}
		
		public void OnPlayAudio(AudioPlayParams audioPlayParams)
		{
			if (audioSource.clip == null)
			{
				playOnDLComplete = !string.IsNullOrEmpty(nextClip);
			}
			else
			{
				new AnimationRequest(audioSource.clip);
			}
		}

		private void OnAnimationSaysPlay()
		{
            audioSource.Play(); 
        }

		public void OnStopAudio()
		{
			audioSource.Stop();
		}
		
		void Update()
		{
			if (audioSource.isPlaying) 
			{
				Globals.Instance.Set (PronunciationVars.AUDIO_TIME, audioSource.time);
			}
			else
			{
				Globals.Instance.Set (PronunciationVars.AUDIO_TIME, -1);

			}
		}
	}
}
