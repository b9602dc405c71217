/*
 * Registers the template module with the module manager under the model's module name. It passes
 * the context view, this dispatcher and COMMAND_QUIT, then logs and dispatches
 * COMMAND_HIDE_LOADING_SCREEN on the same dispatcher.
 */
using strange.extensions.command.impl;

using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Template {
	public class TemplateStartCommand : EventCommand {

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public ITemplateModel model { get; set; }

		[Inject]
		public IConsoleRegisterService consoleRegisterService {get;set;}

		[Inject]
		public IModuleManagerService moduleManagerService {get;set;}

		public override void Execute() {
			moduleManagerService.Add(model.moduleName , contextView , dispatcher, TemplateEvent.COMMAND_QUIT);

			Debug.Log("Starting Templateect Pack Viewer");
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");
		}
	}
}
