/*
 * Exits the module that currently has focus by dispatching a menu-exit event on that module's own
 * dispatcher. It then logs a settings-exit analytics event.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager {
    public class JugUIExitCommand : EventCommand {

		// Injects
		[Inject]
		public IManagerModel model					{ get; set; }

        [Inject]
        public IModuleManagerService moduleManagerService { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analyticsA { get; set; }

        // Called when the command is executed
        public override void Execute()
        {
            IEventDispatcher focusedDispatcher = moduleManagerService.focusedDispatcher;
            // With no focused module, the command logs an error and returns before dispatching, so
            // no analytics event is logged either.
            if(focusedDispatcher == null)
            {
                Debug.LogError("No module disptacher in focus to exit");
                return;
            }
            focusedDispatcher.Dispatch("MODULE_MENU_EXIT");

            // analytics event
            analyticsA.LogEvent("SETTINGS", "EXIT", "", 0);
        }
    }
}
