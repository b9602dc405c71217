/*
 * Shows or hides the game menu together with the share menu, exit button, resources and inventory
 * button, all from the one bool in the event data. It also closes the dictionary menu if it is
 * open.
 */
using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUIToggleGameMenuCommand : EventCommand {

		// Injects
		[Inject]
		public IManagerModel model					{ get; set; }

		[Inject]
		public IObjectivesModel objectivesModel 	{ get; set; }

		// Called when the command is executed
		public override void Execute() 
		{
			// Get the value we want to set.
			bool show = (bool)evt.data;
			model.showGameMenu = show;
            model.showShareMenu = show;

            model.showExitButton = show;
            model.showResources = show;
            model.showInvButton = show;

            if(model.showDictionaryMenu) {
				model.showDictionaryMenu = false;
			}
		}
	}
}
