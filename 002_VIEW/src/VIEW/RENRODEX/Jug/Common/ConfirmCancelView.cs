/*
 * A confirm dialog with an optional exit button. The exit button sends its own event type and data
 * through the same PRESSED event as confirm, so the base mediator forwards it and closes the
 * dialog.
 */
using strange.extensions.dispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmCancelView : ConfirmView
    {
        public UIButton exitButton;
        public UILabel cancelLabel;

		private object exitEventType = null;
        private object exitEventData = null;

        public override void init()
        {
            if (exitButton != null)
            {
                EventDelegate.Add(exitButton.onClick, OnExit);
            }
            base.init();
        }

        public override void SetParams(object parameters)
        {
            base.SetParams(parameters);

            ConfirmCancelParameters cancelParameters = parameters as ConfirmCancelParameters;
            if (cancelParameters != null)
            {
                exitEventType = cancelParameters.exitEventType;
                exitEventData = cancelParameters.exitEventData;
                // The cancel label is replaced only when both the label and a non-empty text
                // exist. The text is used as given, without the language service.
                if (cancelLabel != null && !string.IsNullOrEmpty(cancelParameters.buttonCancelLabel))
                {
                    cancelLabel.text = cancelParameters.buttonCancelLabel;
                }
            }
        }

        private void OnExit()
        {
            ConfirmView.EventInfo info = new ConfirmView.EventInfo() { eventType = exitEventType, eventData = exitEventData };

            dispatcher.Dispatch(ConfirmView.PRESSED, info);
        }
    }
}
