/*
 * Plays the sound for a phoneme when PLAY_PHONEME_AUDIO is dispatched and stops it on
 * STOP_PHONEME_AUDIO. It needs an AudioSource on the same object and only hears events dispatched
 * after Start.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PhonemeAudioPlayer : MonoBehaviour
    {
        private AudioSource audioSource;

        private string nextClip;

        // Use this for initialization
        private void Start()
        {
            this.audioSource = this.GetComponent<AudioSource>();

            Dispatcher.Instance.AddListener<string>("PLAY_PHONEME_AUDIO", this.OnPlayAudio);
            Dispatcher.Instance.AddListener("STOP_PHONEME_AUDIO", this.OnStopAudio);
        }

        public void OnPlayAudio(string phoneme)
        {
            // Stopping first lets a new request cut off the current sound; an unknown phoneme
            // leaves the source stopped with no clip.
            this.audioSource.Stop();
            this.audioSource.clip = Data.GetPhonemeAudio(phoneme);

            if (this.audioSource.clip == null)
            {
                return;
            }

            this.audioSource.Play();
        }

        public void OnStopAudio()
        {
            this.audioSource.Stop();
        }
    }
}
