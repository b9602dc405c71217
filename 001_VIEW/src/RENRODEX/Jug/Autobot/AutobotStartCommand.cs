/*
 * Runs once when the autobot context starts: it hides the loading screen, turns off non-main UI
 * cameras, registers the autobot command names with the console service and then starts the
 * autobot model.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Autobot
{
	public class AutobotStartCommand : EventCommand
	{
        [Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }
		[Inject]
		public IConsoleRegisterService consoleRegisterService{ get; set;}
		[Inject]
		public IModuleManagerService moduleManagerService{ get; set;}
		[Inject]
		public IAutobotModel autobotModel{ get; set;}

		public override void Execute()
		{
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");
			moduleManagerService.TurnOffNonMainUICameras();
			consoleRegisterService.RegisterAll(new AutobotCommands());

			autobotModel.Start();
		}
	}
}
