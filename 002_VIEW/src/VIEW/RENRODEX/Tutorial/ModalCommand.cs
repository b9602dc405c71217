/*
 * Adds a MODAL highlight to the widget named by args[1], given exactly a command name and a widget
 * name. Argument errors end the command with a logged error, and a name the widget service cannot
 * resolve only logs a warning.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Tutorial {
	public class ModalCommand : EventCommand {

		[Inject]
		public ITutorialService tutorialService {get;set;}

		[Inject]
		public IWidgetService widgetService {get;set;}

		public override void Execute() {
			var args = evt.data as string[];

			if(args == null || args.Length == 0) {
				Debug.LogError("Must provide args to "+GetType());
				return;
			}

			if(args.Length != 2){
				Debug.LogError("Incorrect number of args\nUsage: "+args[0]+" [widget name]");
				return;
			}

			var name = args[1];
			var widget = widgetService.Get(name);

			if(widget != null) {
				tutorialService.AddHighlight(HighlightStyle.MODAL, widget);
			} else {
				Debug.LogWarning("Could not find widget: "+name);
			}
		}
	}
}
