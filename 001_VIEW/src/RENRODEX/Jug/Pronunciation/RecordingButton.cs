/*
 * Turns the hold state of a UIButton into START_RECORDING on press and STOP_RECORDING on release
 * by polling the state each frame.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class RecordingButton : MonoBehaviour
    {
        private UIButton button;

        private bool pressed;

        void Start()
        {
            button = this.GetComponent<UIButton>();
        }

        void Update()
        {
            // pressed remembers the last seen state, so each transition dispatches once rather
            // than once per frame.
            if (button.state == UIButtonColor.State.Pressed && !pressed)
            {
                pressed = true;
                Dispatcher.Instance.Dispatch("START_RECORDING");
            }
            if (button.state != UIButtonColor.State.Pressed && pressed)
            {
                pressed = false;
                Dispatcher.Instance.Dispatch("STOP_RECORDING");
            }
        }

    }
}
