using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Raises a muted ambient audio source to its loading volume (SoundProperties.loadingVolume)
    /// over rampTime seconds, so it does not pop in while the level loads, then removes itself.
    /// </summary>
    public class AmbientAudioInitialRamp : MonoBehaviour
    {
        public float rampTime = 2f;

        private AudioSource source;
        private SoundProperties properties;

        void Start()
        {
            source = GetComponent<AudioSource>();
            properties = GetComponent<SoundProperties>();
        }

        void Update()
        {
            if (source == null || properties == null)
            {
                Destroy(this);
                return;
            }

            float target = properties.loadingVolume;
            float step = rampTime > 0f ? target * Time.deltaTime / rampTime : target;
            source.volume = Mathf.Min(target, source.volume + step);

            if (source.volume >= target)
            {
                Destroy(this);
            }
        }
    }
}
