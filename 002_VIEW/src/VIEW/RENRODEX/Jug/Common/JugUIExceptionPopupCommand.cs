/*
 * Shows an error popup for the message string carried by the triggering event. A message that
 * exactly matches the localized connectivity log text gets the localized connectivity explanation
 * appended. Any other message gets the session ID and the current local time. The result is opened
 * as an AdvConfirmCancelWindow whose button uses the ok_button string.
 */
using System;
using VIEW.RENRODEX.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Common
{
    public class JugUIExceptionPopupCommand : EventCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public EnvModel model { get; set; }

        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }

        public override void Execute()
        {
            // If the payload is not a string, msg is null; C# concatenation treats null as empty,
            // so only the appended text is shown.
            string msg = evt.data as string;

            if (msg == stringIndirectionService.Get("connectivity_issue_log"))
            {
                msg += "\n" + stringIndirectionService.Get("connectivity_issue_message");
            }
            else
            {
                msg += "\nError logged for user " + model.sessionID + " at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            popupFactoryService.createAndAddPopup("AdvConfirmCancelWindow", new ConfirmCancelParameters()
            {
                message = msg,
				buttonLabel = this.stringIndirectionService.Get("ok_button"),
            }, true);
        }
    }
}
