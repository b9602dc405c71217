/*
 * Starts the module by hiding the loading screen, registering three popup resources so they can
 * later be created by name, and registering the dev console commands. It also starts loading the
 * objectives sheet when that sheet is neither ready nor already loading.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUIStartCommand : EventCommand {

		// Injects
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView				{ get; set; }

		[Inject]
		public IManagerModel model					{ get; set; }

		[Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel 	{ get; set; }

        [Inject]
        public IPopupFactoryService popupFactory { get; set; }

		[Inject]
		public IConfigDataService configDataService { get; set; }

        [Inject]
        public IExpressionEngine ee { get; set; }
        
        // Called when the command is executed
        public override void Execute() 
		{
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");

            Debug.Log("Starting JugUI");
            popupFactory.RegisterResource("ConfirmWindow");
            popupFactory.RegisterResource("AdvConfirmCancelWindow");
            popupFactory.RegisterResource("SetDailyReminderPrompt");
            consoleRegisterService.RegisterAll(new DevCommands());

            // Start loading the game data
            if(!objectivesModel.ready && !objectivesModel.loading) {
				objectivesModel.LoadSheet();
			}
        }
	}
}
