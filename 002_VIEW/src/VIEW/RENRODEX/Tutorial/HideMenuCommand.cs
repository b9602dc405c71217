/*
 * Hides the menu named by args[1] through the menu service. If args is not exactly a command name
 * and a menu name, it only logs an error.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Tutorial {
	public class HideMenuCommand : EventCommand {

		[Inject]
		public VIEW.RENRODEX.Common.IMenuService menuService {get;set;}

		public override void Execute() {
			var args = evt.data as string[];

			if(args == null || args.Length == 0) {
				Debug.LogError("Must provide args to "+GetType());
				return;
			}

			if(args.Length != 2){
				Debug.LogError("Incorrect number of args\nUsage: "+args[0]+" [menu name]");
				return;
			}

			var name = args[1];

			menuService.Hide(name);
		}
	}
}
