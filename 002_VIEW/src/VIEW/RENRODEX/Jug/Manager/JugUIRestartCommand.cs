using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	/// <summary>
	/// Restart only dispatches COMMAND_QUIT; the injected models are not read here.
	/// </summary>
	public class JugUIRestartCommand : EventCommand {

		// Injects
		[Inject]
		public IManagerModel model					{ get; set; }

		[Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel 	{ get; set; }

		[Inject]
		public EnvModel env                 		{ get; set; }

		// Called when the command is executed
		public override void Execute()
		{
			// Just dispatch the quit command and let the manager handle it.
            dispatcher.Dispatch("COMMAND_QUIT");
		}
	}
}
