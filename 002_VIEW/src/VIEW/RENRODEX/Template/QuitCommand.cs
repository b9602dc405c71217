/*
 * Logs, then dispatches MODULE_COMPLETE with a two-element payload: the event name itself,
 * followed by the model's module name.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Template {
	public class QuitCommand : EventCommand {

		[Inject]
		public ITemplateModel model { get; set; }

		public override void Execute() {
			Debug.Log("Quiting "+model.moduleName);
			dispatcher.Dispatch("MODULE_COMPLETE",  new[] {"MODULE_COMPLETE" , model.moduleName});
		}
	}
}
