/*
 * Singleton that on first access creates a GameObject carrying UnityCallbacksObject that persists
 * across scene loads. It re-raises that object's per-frame, pause, resume and quit notifications
 * as C# events for code that is not a MonoBehaviour. It also lets such code start coroutines, and
 * CielaSpike async coroutines, on that object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CielaSpike;

namespace VIEW.RENRODEX.Common
{
	public sealed class UnityCallbacks
	{

		private UnityCallbacksObject callbackScript;

		private static UnityCallbacks instance = new UnityCallbacks ();
		public static UnityCallbacks Instance
		{
			get {return instance;} 
		}

		/// <summary>
		/// Runs from the static initializer on first use of the type, so that first use must happen
		/// on Unity's main thread, where GameObjects can be created.
		/// </summary>
		UnityCallbacks()
		{
			GameObject obj = new GameObject("SceneManagerHelperEvents");
			callbackScript = obj.AddComponent<UnityCallbacksObject>();
			GameObject.DontDestroyOnLoad(obj);
			callbackScript.UpdateCallback += UpdateCallback;
			callbackScript.OnApplicationPauseCallback += OnApplicationPauseCallback;
			callbackScript.OnApplicationResumeCallback += OnApplicationResumeCallback;
			callbackScript.OnApplicationQuitCallback += OnApplicationQuitCallback;
		}

		public delegate void Callback();

		public event Callback Update;
		public event Callback OnApplicationPause;
		public event Callback OnApplicationResume;
		public event Callback OnApplicationQuit;

		/// <summary>
		/// The null checks let these events fire harmlessly when nothing is subscribed.
		/// </summary>
		void UpdateCallback() {
			if (Update != null) {
				Update ();
			}
		}
		void OnApplicationPauseCallback() {
			if(OnApplicationPause != null) {
				OnApplicationPause();
			}
		}
		void OnApplicationResumeCallback() {
			if(OnApplicationResume != null) {
				OnApplicationResume();
			}
		}
		void OnApplicationQuitCallback() {
			if(OnApplicationQuit != null) {
				OnApplicationQuit();
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return callbackScript.StartCoroutine (routine);
		}
		public Coroutine StartCoroutineAsync(IEnumerator routine) {
			return callbackScript.StartCoroutineAsync(routine);
		}
	}
}
