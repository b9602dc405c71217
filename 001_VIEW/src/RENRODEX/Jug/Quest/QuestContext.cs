/*
 * Sets up the quest context's bindings: a shared quest model, mediators for the icon bar and
 * status page, and commands for quitting, visibility changes and one-time startup.
 */
using strange.extensions.context.api;
using strange.extensions.injector.api;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestContext : JugContext {
		public QuestContext (MonoBehaviour view) : base(view) {
		}


		public QuestContext (MonoBehaviour view, ContextStartupFlags flags) : base(view, flags) {
		}

		protected override void mapBindings () {
			base.mapBindings();
			// An IQuestModel bound earlier is kept; otherwise a cross-context singleton is bound,
			// so other contexts see the same model.
			if(injectionBinder.GetBinding<IQuestModel>() == null){
				injectionBinder.Bind<IQuestModel> ().To<QuestModel> ().ToSingleton ().CrossContext();
			}

			mediationBinder.Bind<QuestIconBarView> ().To<QuestIconBarMediator> ();
			mediationBinder.Bind<QuestStatusView> ().To<QuestStatusPageMediator> ();

			commandBinder.Bind (QuestEvent.MODEL_QUEST_QUIT).To <QuitCommand> ();
			commandBinder.Bind (QuestEvent.COMMAND_SET_QUEST_STATUS_VISIBLE).To <SetStatusVisibleCommand> ();
			commandBinder.Bind (QuestEvent.COMMAND_SET_QUEST_ICON_VISIBLE).To <SetIconVisibleCommand> ();
			// Once() unbinds the command after its first run.
			commandBinder.Bind (ContextEvent.START).To<QuestStartCommand>().Once();
		}
	}
}
