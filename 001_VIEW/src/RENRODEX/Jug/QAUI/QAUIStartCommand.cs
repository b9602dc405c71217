/*
 * Runs once when the QA UI context starts. It logs, registers a QAUICommands instance with the
 * console service, and then asks for the loading screen to be hidden.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector;
using strange.extensions.command.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIStartCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView {get;set;}

		// The module's model
		[Inject]
		public IQAUIModel model {get;set;}

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public IBarrierService barrier  { get; set; }

		[Inject]
		public IModuleManagerService moduleManagerService {get;set;}

		[Inject]
		public IPopupFactoryService popupFactory {get;set;}

		[Inject]
		public IConsoleRegisterService consoleRegisterService {get;set;}

		public override void Execute()
		{
			Debug.Log("Starting QA UI");

			QAUICommands qauiCommands = new QAUICommands();

			consoleRegisterService.RegisterAll(qauiCommands);

			// This dispatch follows registration, so the commands are registered before the
			// loading screen is hidden.
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");
		}
	}
}
