/*
 * A dialog with a message and one confirm button. SetParams stores texts and the confirm event
 * from a ConfirmParameters, and init wires the button, shows the menu and may hide the button.
 * Pressing confirm raises PRESSED with the event type and data for a mediator to forward, and also
 * sends the type on simpleDispatcher for direct listeners.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmView : BaseMenuView
    {
        public static readonly string PRESSED = "PRESSED";

        public UIButton confirmButton;
        public UILabel message;
        public UILabel buttonLabel;
        public UIWidget alignment;

        private object confirmEventType = null;
        private object confirmData = null;
        private ConfirmParameters confirmParameters;

        /// <summary>
        /// A local dispatcher separate from the injected one, so code holding the view can listen
        /// for the confirm type directly.
        /// </summary>
        public IEventDispatcher simpleDispatcher = new EventDispatcher();

        public override void init()
        {
            if (confirmButton != null)
            {
                EventDelegate.Add(confirmButton.onClick, OnConfirm);
            }

            base.init();

            Show();

            // hideButton takes effect only if SetParams ran before init. It deactivates the
            // button's parent, not the button alone.
            if (confirmParameters != null && confirmParameters.hideButton)
            {
                NGUITools.SetActive(confirmButton.transform.parent.gameObject, false);
            }
        }

        public override void SetParams(object parameters)
        {
            confirmParameters = parameters as ConfirmParameters;
            // Anything that is not a ConfirmParameters leaves the texts and events unchanged,
            // though confirmParameters becomes null.
            if (confirmParameters != null)
            {
                SetMessage(confirmParameters.message);
                SetButtonLabel(confirmParameters.buttonLabel);
                this.confirmEventType = confirmParameters.confirmEventType;
                this.confirmData = confirmParameters.confirmEventData;
                if (confirmParameters.alignLeft && alignment != null)
                {
                    // Gives the right anchor a relative value of 0.5 and no pixel offset.
                    alignment.rightAnchor.Set(0.5f, 0);
                }
            }
        }

        public void SetMessage(string text)
        {
            if (message != null)
            {
                message.text = LanguageService.Instance.HandleText(text, message, 30, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
            }
        }

        public void SetButtonLabel(string text)
        {
            if (buttonLabel != null)
            {
                buttonLabel.text = LanguageService.Instance.HandleText(text, buttonLabel, -1, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
            }
        }

        private void OnConfirm()
        {
            ConfirmView.EventInfo info = new ConfirmView.EventInfo() { eventType = confirmEventType, eventData = confirmData };

            dispatcher.Dispatch(PRESSED, info);

            // Temp "quick" event
            if (confirmEventType != null)
            {
                simpleDispatcher.Dispatch(confirmEventType);
            }
        }

        /// <summary>
        /// Carries the event type and data from a view's button to the mediator through PRESSED.
        /// </summary>
        public class EventInfo
        {
            public object eventType;
            public object eventData;
        }
    }
}
