/*
 * Keeps at most one playing AudioSource per distinct AudioClip: Add records a new clip in the set
 * and spawns a GameObject whose source plays it, while Remove drops the clip and destroys that
 * object. The set and the dictionary are changed together, so adding a clip twice still yields one
 * speaker, and removing an unknown clip does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.Viewboards
{
    public class SingleAudioSources
    {
        
        private static SingleAudioSources instance = new SingleAudioSources();

        private HashSet<AudioClip> audio;
        private Dictionary<AudioClip, GameObject> speakers;
        
        #region SETUP
        private SingleAudioSources()
        {
            audio = new HashSet<AudioClip>();
            speakers = new Dictionary<AudioClip, GameObject>();
        }
        
        public static SingleAudioSources Instance
        {
            get { return instance; }
        }
        #endregion
        
        #region PUBLIC INTERFACE
        public void Add(AudioClip clip)
        {
            if (!audio.Contains(clip))
            {
                audio.Add(clip);
                PlaySound(clip);
            }
        }
        
        public void Remove(AudioClip clip)
        {
            if (audio.Contains(clip))
            {
                audio.Remove(clip);
                StopSound(clip);
            }
        }
        #endregion
        
        #region INTERNAL METHODS
        private void PlaySound(AudioClip clip)
        {
            GameObject go = new GameObject("Viewboard Audio Source");
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();

            // Dictionary.Add throws on a duplicate key; the Contains guard in Add is what keeps
            // this call from seeing one.
            speakers.Add(clip, go);
        }
        
        private void StopSound(AudioClip clip)
        {
            if (speakers.ContainsKey(clip))
            {
                GameObject go = speakers[clip];
                speakers.Remove(clip);
                GameObject.Destroy(go);
            }
        }
        #endregion
    }
}
