/*
 * Writes the event's string payload into the model label.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Template {
	public class SetLabelCommand : EventCommand {

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public ITemplateModel model { get; set; }

		public override void Execute() {
			var text = evt.data as string;
			// Null or non-string data becomes an empty string, so the label is never set to null.
			if( text == null ) text = string.Empty;
			model.label = text;

		}
	}

}
