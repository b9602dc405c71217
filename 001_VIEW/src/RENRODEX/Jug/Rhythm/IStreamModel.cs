/*
 * Collects StreamVO entries with a selected key. GetPosition reports success as a bool and returns
 * the position through an out parameter.
 */
using UnityEngine;
using VIEW.RENRODEX.VoiceRecognition;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.Rhythm{
	public interface IStreamModel{
		void Add(StreamVO stream);
		Transform GetTarget();
		bool GetPosition(double time, out Vector3 position);
		void Clear();
		string selected { get;set;}
	}
}
