/*
 * Sets icon visibility from the event data, which must be a boxed bool; the model setter then
 * announces the change.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest {
	public class SetIconVisibleCommand : EventCommand {
		[Inject] public IQuestModel model { get; set; }

		public override void Execute () {
			model.questIconVisible = (bool)evt.data;
		}
	}
}
