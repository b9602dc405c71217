/*
 * Polls the UIButton each frame and turns changes of its Pressed state into ADV_START_RECORDING on
 * press and ADV_STOP_RECORDING on release.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdvRecordingButton : MonoBehaviour
	{
		UIButton button;
		/// <summary>
		/// Holds the last seen state, so each event fires once per transition.
		/// </summary>
		bool pressed = false;

		void Start ()
		{
			button = GetComponent<UIButton> ();
		}

		void Update ()
		{
			if (button.state == UIButtonColor.State.Pressed && !pressed) {
				pressed = true;
				Dispatcher.Instance.Dispatch ("ADV_START_RECORDING");
			}

			if (button.state != UIButtonColor.State.Pressed && pressed) {
				pressed = false;
				Dispatcher.Instance.Dispatch ("ADV_STOP_RECORDING");
			}
		}
	}
}
