// Stand-in for Rogo Digital LipSync (RogoDigital.Lipsync.LipSync): plain; no face is animated, the clip plays on the object's AudioSource and is done after its length.
using UnityEngine;

namespace RogoDigital.Lipsync
{
    public class LipSync : MonoBehaviour
    {
        /// <summary>
        /// Plays the clip with its lip-sync data (the XML text of the baked animation, unused here).
        /// </summary>
        public void Play(string dataXml, AudioClip clip)
        {
            Stop(true);
            AudioSource audioSource = GetComponent<AudioSource>();
            if (clip != null && audioSource != null)
            {
                audioSource.clip = clip;
                audioSource.Play();
            }
        }

        public void Stop(bool stopAudio)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if (stopAudio && audioSource != null)
            {
                audioSource.Stop();
            }
        }
    }
}
