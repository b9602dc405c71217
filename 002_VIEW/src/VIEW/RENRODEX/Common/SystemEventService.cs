/*
 * Once injection completes, creates a GameObject that persists across scene loads and carries
 * SystemEventCapturer. Each pause or resume it reports is relayed twice: as a SystemEvents
 * constant on the injected dispatcher and as a string event on Dispatcher.Instance.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public class SystemEventService : ISystemEventService
	{
		public SystemEventService ()
		{
		}

		[Inject] public IEventDispatcher dispatcher{ get; set;}

		/// <summary>
		/// Runs after injection, so dispatcher is set before any capturer callback can fire.
		/// </summary>
		[PostConstruct]
		public void PostConstruct () {
			var obj = new GameObject ("SystemEventCapturer");
			var capturer = obj.AddComponent<SystemEventCapturer> ();
			GameObject.DontDestroyOnLoad (obj);
			capturer.OnPause += OnPause;
			capturer.OnResume += OnResume;
		}

		private void OnPause() {
			dispatcher.Dispatch (SystemEvents.PAUSE);
			Dispatcher.Instance.Dispatch ("OnApplicationPause");
		}

		private void OnResume() {
			dispatcher.Dispatch (SystemEvents.RESUME);
			Dispatcher.Instance.Dispatch ("OnApplicationResume");
		}
	}
}
