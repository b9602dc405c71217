/*
 * Shuts this module down by logging its name, unregistering the dev console commands that the
 * start command registers, and destroying the context view GameObject.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUIQuitCommand : EventCommand {

		// Injects
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView				{ get; set; }

		[Inject]
		public IManagerModel model					{ get; set; }

		[Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

        // Called when the command is executed
        public override void Execute()
		{
			Debug.Log("Quiting " + model.moduleName);
            // This mirrors the RegisterAll call made at start, again using a fresh DevCommands
            // instance, and runs before the context view is destroyed.
            consoleRegisterService.UnRegisterAll(new DevCommands());

			// Destroy the context and it's gameObject
            UnityEngine.Object.Destroy(contextView);
		}
	}
}
