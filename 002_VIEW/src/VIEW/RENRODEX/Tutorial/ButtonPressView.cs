/*
 * Reports a press on its widget through the injected dispatcher. The press can arrive as a
 * mouse-up over a collider or as an NGUI OnClick message.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
    public class ButtonPressView : View
    {
        public static string PRESSED = "PRESSED";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public UIWidget widget;

        /// <summary>
        /// Set after the first dispatch, so any later press from either source is ignored.
        /// </summary>
        bool pressed;

        public void init()
        {

        }

        public void OnMouseUpAsButton()
        {
            SignalPress();
        }

        public void OnClick()
        {
            SignalPress();
        }

        /// <summary>
        /// Both entry points share this guard, so one click is never reported twice.
        /// </summary>
        private void SignalPress()
        {
            if(!pressed)
            {
                dispatcher.Dispatch(PRESSED, widget);
                pressed = true;
            }
        }
    }
}
