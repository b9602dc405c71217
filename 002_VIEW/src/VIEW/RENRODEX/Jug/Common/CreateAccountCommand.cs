/*
 * Event command that expects a CredentialsVO as event data and shows a ConfirmWindow popup with
 * the success_create_account message and an OK button.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class CreateAccountCommand : EventCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }
		
		public override void Execute()
        {
            CredentialsVO credentialVO = evt.data as CredentialsVO;
            // Any other or missing event data logs an error and returns without a popup; the
            // credentials are only checked, never read.
            if (credentialVO == null)
            {
                Debug.LogError("You must pass credentials to the create account command");
                return;
            }
            popupFactoryService.createAndAddPopup("ConfirmWindow", new ConfirmParameters()
            {
                message = stringIndirectionService.Get("success_create_account"),
                buttonLabel = stringIndirectionService.Get("ok_button")
            }, true);
        }
	}
}
