using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;


namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// Takes keyboard and NGUI touch input; setting itself as the UICamera fall-through lets taps
	/// that hit no widget reach OnPress.
	/// </summary>
	public class ButtonView : View
	{

		public static readonly string PRESSED = "PRESSED";
		public static readonly string PAUSE = "PAUSE";
		public static readonly string RESUME = "RESUME";
		
		string id;

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		private bool fallthroughInitialized;
		private GameObject previousUICameraFallthrough;
		
		public void init()
		{
			// only buttons can register to receive keyboard input
			previousUICameraFallthrough = UICamera.fallThrough; // capture in case some other button is already handling it, although we probably don't need to
			UICamera.fallThrough = gameObject;

			fallthroughInitialized = true;
		}


		public void Update()
		{
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)
			    || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				// Keyboard presses are ignored while there is no target id.
				if (!string.IsNullOrEmpty(id))
				{
					dispatcher.Dispatch(PRESSED, id);
				}
			}
			// P and R pause and resume regardless of whether a target is set.
			if (Input.GetKeyDown(KeyCode.P))
			{
				dispatcher.Dispatch(PAUSE);
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				dispatcher.Dispatch(RESUME);
			}
		}
		public void SetButton(string _id)
		{
			id = _id;
		}
		
		void OnPress(bool isPressed)
		{
			if (isPressed)
			{
				// Unlike the keyboard path, a tap dispatches even when id is empty or null.
				dispatcher.Dispatch(PRESSED, id);
			}
		}

		protected override void OnDestroy()
		{
			if (fallthroughInitialized)
			{
				// restore our previously assigned fallthrough object (if any)
				UICamera.fallThrough = previousUICameraFallthrough;
			}

			base.OnDestroy();
		}
	}
}
