/*
 * A confirm dialog with an extra exit choice. Both the exit and the cancel buttons raise the exit
 * event, whose type comes from the parameters.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ChoiceWindowView : ConfirmView
    {
        public UIButton exitButton;
        public UIButton cancelButton;
        public UILabel cancelLabel;

        private object exitEventType;

        public override void init()
        {
            if (exitButton != null)
            {
                EventDelegate.Add(exitButton.onClick, OnExit);
            }
            // cancelButton is wired unconditionally, unlike the optional exitButton.
            EventDelegate.Add(cancelButton.onClick, OnExit);

            base.init();
        }

        public override void SetParams(object parameters)
        {
            // Base settings such as the message and confirm event are applied first; only
            // ConfirmCancelParameters add the exit type and a localized cancel label.
            base.SetParams(parameters);

            ConfirmCancelParameters p = parameters as ConfirmCancelParameters;
            if (p != null)
            {
                exitEventType = p.exitEventType;
                cancelLabel.text = LanguageService.Instance.HandleText(p.buttonCancelLabel, cancelLabel, -1, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
            }
        }

        private void OnExit()
        {
            // Only the exit type is sent and the event data stays null. simpleDispatcher listeners
            // receive the same type.
            ConfirmView.EventInfo info = new ConfirmView.EventInfo() { eventType = exitEventType };

            dispatcher.Dispatch(ConfirmView.PRESSED, info);

            simpleDispatcher.Dispatch(exitEventType);
        }
    }
}
