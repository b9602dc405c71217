/*
 * Starts the tutorial module. It logs the module name, dispatches COMMAND_HIDE_LOADING_SCREEN,
 * then registers a new TutorialCommands object with the console register service.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialStartCommand : EventCommand
    {
        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

		[Inject]
		public ITutorialModel model { get; set; }

        [Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

        public override void Execute()
        {
            Debug.Log("Starting " + model.moduleName);

            dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");

            // A fresh TutorialCommands instance is built on each start and handed over for
            // registration.
            consoleRegisterService.RegisterAll(new TutorialCommands());
        }
    }
}
