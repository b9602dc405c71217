/*
 * Fades an AudioSource toward the target volume set by SetVolume, moving fadeSpeed units per
 * second. Volumes are measured relative to the source's volume at init. init records that volume
 * as the 1.0 reference and sets the source to silent, so playback fades in. While the
 * env.menu_music global is false, each frame forces silence without changing the target.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class MusicView : View
    {
        private AudioSource src;
        private bool musicDisabled;
        private float initialVolume;
        public float fadeSpeed = 1f;
        private float targetVolume = 1f;

        [Inject]
        public IEventDispatcher dispatcher{ get; set; }

        /// <summary>
        /// A fraction of initialVolume. With initialVolume 0.5, setting 1 gives a source volume of
        /// 0.5, and a source volume of 0.25 reads back as 0.5.
        /// </summary>
        private float currentVolume
        {
            get
            {
                return src.volume / initialVolume;
            }
            set
            {
                src.volume = initialVolume * value;
            }
        }

        public void init()
        {
            src = GetComponent<AudioSource>();
            initialVolume = src.volume;
            src.volume = 0f;
            Globals.Instance.AddListener<bool>("env.menu_music", OnMenuMusicEnable, true);
        }

        public void Play()
        {
            if (!src.isPlaying)
            {
                src.Play();
            }
        }

        public void SetVolume(float volume)
        {
            // Clamps to 0–1, so 1.4 becomes 1 and -0.2 becomes 0.
            if (volume > 1f)
            {
                volume = 1f;
            }
            else if (volume < 0f)
            {
                volume = 0f;
            }
            targetVolume = volume;
        }

        private void OnMenuMusicEnable(bool musicEnabled)
        {
            musicDisabled = !musicEnabled;
        }

        private void Update()
        {
            // Example: with fadeSpeed 1 at 30 fps, each frame moves about 0.033, so a full fade
            // takes about one second. A step that would pass the target is clamped to it.
            float delta = fadeSpeed * Time.deltaTime;
            if (targetVolume > currentVolume)
            {
                float nextVolume = currentVolume + delta;
                if (nextVolume > targetVolume)
                {
                    nextVolume = targetVolume;
                }
                currentVolume = nextVolume;
            }

            if (targetVolume < currentVolume)
            {
                float nextVolume = currentVolume - delta;
                if (nextVolume < targetVolume)
                {
                    nextVolume = targetVolume;
                }

                currentVolume = nextVolume;
            }

            // This runs after the fade step, so it overrides it. Once music is re-enabled, the
            // fade climbs from 0 back to the target.
            if (musicDisabled)
            {
                currentVolume = 0f;
            }
        }
    }
}
