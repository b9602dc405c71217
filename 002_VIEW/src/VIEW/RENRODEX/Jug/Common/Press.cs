/*
 * Simulates a mouse click on a named widget's UIButton by sending NGUI press-down, press-up and
 * click notifications. ShellExec does nothing if the name is not registered with the widget
 * service. PressIt points UICamera's current touch, scheme and target at the button before
 * notifying, so handlers reading UICamera.currentTouch see this button, then clears the target
 * afterwards.
 */
using UnityEngine;
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Jug.Common
{
    public class Press : ShellCommand
    {
        [Inject]
        public IWidgetService widgetService { get; set; }

        public class MyArgs
        {
            [ShellArgAttribute(1)]
            public string name = null;
        }

        public override void ShellExec(string[] args)
        {
            MyArgs myargs = ArgParse<MyArgs>(args);

            if (widgetService.Contains(myargs.name))
            {
                
                UIWidget widget = widgetService.Get(myargs.name);
                // The widget must carry a UIButton, because PressIt reads button.gameObject
                // directly.
                UIButton button = widget.GetComponent<UIButton>();
                PressIt(button);
            }
        }

        private void PressIt(UIButton button)
        {
            // With both flags true, MouseClick always becomes true, so each call sends press true,
            // then press false, then click, in that order.
            bool MouseDown = true;
            bool MouseUp = true;
            bool MouseClick = false;

            if (MouseDown || MouseUp)
            {
                MouseClick = true;
            }

            GameObject current = button.gameObject;

            UICamera.currentTouch = UICamera.controller;
            UICamera.currentScheme = UICamera.ControlScheme.Mouse;
            UICamera.currentTouch.current = button.gameObject;

            if (MouseDown)
            {
                //   is pressed
                OnBindingPress(current, true);
            }

            if (MouseClick && MouseUp)
            {
                OnBindingPress(current, false);
                OnBindingClick(current);
            }

            UICamera.currentTouch.current = null;

            if (MouseUp)
            {
                MouseClick = false;
            }
        }

        private void OnBindingPress(GameObject gameObject, bool pressed)
        {
            UICamera.Notify(gameObject, "OnPress", pressed);
        }

        private void OnBindingClick(GameObject gameObject)
        {
            UICamera.Notify(gameObject, "OnClick", null);
        }
    }
}
