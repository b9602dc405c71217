/*
 * Root of the quest context: it builds the context in Awake with manual launch and launches it in
 * Start, so startup runs only after Awake.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestRoot : ContextView {

		[Inject] public IQuestModel model { get; set; }

		private void Awake () {
			context = new QuestContext (this, ContextStartupFlags.MANUAL_LAUNCH);
		}

		private void Start () {
			context.Launch ();
		}
	}
}
