/*
 * Keeps the quest icon bar in step with the quest model. It redraws on quest updates, viewed
 * progress and changes to the runtime.touchtag.enabled global, but only while the icon is visible.
 * Visibility toggles both the view and a UI_IDLE listener, so idle nudges run only while the bar
 * is shown.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestIconBarMediator : EventMediator {
		[Inject] public QuestIconBarView view { get; set; }
		[Inject] public IQuestModel model { get; set; }

		public override void OnRegister () {
			view.init();
			model.dispatcher.AddListener(QuestEvent.MODEL_QUEST_UPDATE, OnQuestDataChange);
			model.dispatcher.AddListener(QuestEvent.QUEST_PROGRESS_VIEWED, OnQuestDataChange);
			model.dispatcher.AddListener(QuestEvent.QUEST_ICON_UI_VISIBLE_CHANGED, OnVisibleChanged);

			Globals.Instance.AddListener("runtime.touchtag.enabled", OnQuestDataChange, true);

			// Run once on register to match the model's current state before any event arrives.
			OnQuestDataChange();
			OnVisibleChanged();
		}

		public void OnVisibleChanged () {
			if (model.questIconVisible) {
				view.SetVisible(true);
				// Redraws on show, since data changes are ignored while hidden.
				view.redrawFull ();
				dispatcher.AddListener("UI_IDLE", OnIdle);
			} else {
				view.SetVisible(false);
				dispatcher.RemoveListener("UI_IDLE", OnIdle);
			}
			
		}

		public override void OnRemove () {
			model.dispatcher.RemoveListener(QuestEvent.MODEL_QUEST_UPDATE, OnQuestDataChange);
			model.dispatcher.RemoveListener(QuestEvent.QUEST_PROGRESS_VIEWED, OnQuestDataChange);
			model.dispatcher.RemoveListener(QuestEvent.QUEST_ICON_UI_VISIBLE_CHANGED, OnVisibleChanged);
			Globals.Instance.RemoveListener("runtime.touchtag.enabled", OnQuestDataChange);

			// Dropped here as well, since OnVisibleChanged leaves it attached while the icon is
			// visible.
			dispatcher.RemoveListener("UI_IDLE", OnIdle);
		}

		/// <summary>
		/// On idle, flags the selected unfinished quest as Updated so the icon draws attention.
		/// </summary>
		public void OnIdle () {
			ActiveQuest aq = model.selectedQuest;
			// States below FinishedNotRewarded count as unfinished, e.g. InProgress (2) becomes
			// Updated (3).
			if (aq != null && model.questIconVisible && aq.progress.state < ObjectiveState.FinishedNotRewarded) {
				aq.progress.state = ObjectiveState.Updated;
				view.redrawFull();
			}
		}

		private void OnQuestDataChange () {
			if (model.questIconVisible) {
				view.redrawFull();
			}
		}
	}
}
