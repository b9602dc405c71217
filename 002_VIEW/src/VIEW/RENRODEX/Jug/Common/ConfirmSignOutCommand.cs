/*
 * Event command that opens an AdvConfirmCancelWindow popup with sign-out text, whose confirm event
 * type is COMMAND_SIGN_OUT, so sign-out is left to that event.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ConfirmSignOutCommand : EventCommand
	{
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher {get;set;}
		
		[Inject]
		public IPopupFactoryService popupFactoryService {get;set;}
		
		[Inject]
		public IStringIndirectionService stringIndirectionService {get;set;}
		
		public override void Execute ()
		{
			// Message and button label come from the string indirection service by key, not from
			// literals.
			popupFactoryService.createAndAddPopup("AdvConfirmCancelWindow", new ConfirmCancelParameters() {
			    message 		= stringIndirectionService.Get("sign_out_description"),
			    buttonLabel		= stringIndirectionService.Get("sign_out_button"),
			    confirmEventType = "COMMAND_SIGN_OUT"
			}, true);
		}
	}
}
