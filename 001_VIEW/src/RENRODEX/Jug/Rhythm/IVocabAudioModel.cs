/*
 * Stores AudioClips keyed by string id, with lookup, clearing and a read-only event dispatcher.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Rhythm{
	public interface IVocabAudioModel{
		void Add(string id, AudioClip clip);
		AudioClip Get(string id);
		void Clear ();

		IEventDispatcher dispatcher { get; }
	}
}
