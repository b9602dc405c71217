/*
 * Caches vocab audio clips by id and owns them: replacing a clip or clearing the cache destroys
 * the old clips, and Get returns null for an unknown id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Rhythm
{

    public class VocabAudioModel : IVocabAudioModel
    {
        [Inject]
        public IEventDispatcher dispatcher{ get;set;}

        Dictionary<string,AudioClip> clips = new Dictionary<string, AudioClip> ();

		public void Add(string id, AudioClip clip)
		{
			if (!clips.ContainsKey (id))
			{
				clips.Add (id, clip);
			}
			else
			{
				// The old clip is destroyed only after it has been swapped out of the dictionary.
				AudioClip oldClip = clips [id];
				clips [id] = clip;
				UnityEngine.Object.Destroy (oldClip);
			}
		}

		public AudioClip Get(string id)
		{
			if (!clips.ContainsKey (id))
			{
				return null;
			}

			return clips [id];
		}

		public void Clear()
		{
			foreach (KeyValuePair<string,AudioClip> kvp in clips)
			{
				UnityEngine.Object.Destroy (kvp.Value);
			}
			clips.Clear ();
		}

        /// <summary>
        /// Marked for StrangeIoC teardown, so every cached clip is destroyed when the model is
        /// deconstructed.
        /// </summary>
        [Deconstruct]
        public void Deconstruct()
        {
            Clear();
        }
    }
}
