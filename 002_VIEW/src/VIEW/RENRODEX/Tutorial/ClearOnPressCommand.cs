/*
 * Given exactly a command name and a widget name, looks up the widget. If the widget has a
 * Collider, it attaches a ButtonPressView bound to the widget and adds a PRESS highlight. Argument
 * errors, a missing widget or a missing collider are only logged.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Tutorial {
	public class ClearOnPressCommand : EventCommand {

		[Inject]
		public ITutorialService tutorialService {get;set;}

		[Inject]
		public IWidgetService widgetService {get;set;}

		private UIWidget widget;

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

			widget = widgetService.Get(name);

			if(widget != null) {

				// Without a collider nothing is attached or highlighted.
				var collider = widget.gameObject.GetComponent<Collider>();

				if(collider != null) {
					var bpv = widget.gameObject.GetComponent<ButtonPressView>();

					// An existing ButtonPressView is left alone, and no second highlight is added
					// for the widget.
					if(bpv == null) {
						bpv = widget.gameObject.AddComponent<ButtonPressView>();
						bpv.widget = widget;

						tutorialService.AddHighlight(HighlightStyle.PRESS, widget);
					} else {
						Debug.LogWarning("Already added the button listener to: "+name);
					}
					
				} else {
					Debug.LogError("There is no collider on the widget: "+name + " we can't listen for a press on it!!!");
				}

			} else {
				Debug.LogWarning("Could not find widget: "+name);
			}
		}
	}
}
