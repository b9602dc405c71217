/*
 * Opens the Facebook site in the browser, then shows a ConfirmWindow popup with the localized
 * "error_facebook" message and OK label; no login happens here.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class FacebookLoginCommand : EventCommand
	{
		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }

		public override void Execute()
		{
			Application.OpenURL("https://www.facebook.com");
			popupFactoryService.createAndAddPopup("ConfirmWindow", new ConfirmParameters()
			{
				message = stringIndirectionService.Get("error_facebook"),
				buttonLabel = stringIndirectionService.Get("ok_button")
			});
		}
	}
}
