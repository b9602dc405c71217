/*
 * Handles MODEL_QUEST_QUIT: logs the module name, empties the model, then destroys the context
 * view's GameObject.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
namespace VIEW.RENRODEX.Jug.Quest {
	public class QuitCommand : EventCommand {
		[Inject(ContextKeys.CONTEXT_VIEW)] public GameObject contextView { get; set; }
		[Inject] public IQuestModel model { get; set; }

		public override void Execute () {
			Debug.Log("Quiting "+model.moduleName);
			model.Clear();
			Object.Destroy(contextView);
		}
	}
}
