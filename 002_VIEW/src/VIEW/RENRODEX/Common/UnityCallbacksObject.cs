/*
 * MonoBehaviour that forwards Unity's Update, pause, resume and quit messages to four events,
 * splitting OnApplicationPause by its flag. The events are invoked without null checks, so each
 * one needs a subscriber; UnityCallbacks subscribes to all four.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// A singleton for monobehaors used for Unity's callbacks
	/// </summary>
	public class UnityCallbacksObject : MonoBehaviour
	{
		public event UnityCallbacks.Callback UpdateCallback;
		public event UnityCallbacks.Callback OnApplicationPauseCallback;
		public event UnityCallbacks.Callback OnApplicationResumeCallback;
		public event UnityCallbacks.Callback OnApplicationQuitCallback;
		void Update() 
		{
			UpdateCallback ();
		}

		void OnApplicationPause(bool isPaused) {
			if(isPaused)
				OnApplicationPauseCallback.Invoke ();
			else
				OnApplicationResumeCallback.Invoke ();
		}

		void OnApplicationQuit() {
			OnApplicationQuitCallback.Invoke ();
		}
	}
}
