/*
 * Binds one quest step to its live ActiveQuest and to that step's ObjectiveProgress, found by the
 * step's index in the quest's step list.
 */
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Quest {
	public class ActiveQuestStep {

		public ActiveQuest quest;
		public QuestStepVO stepVO;

		public ObjectiveProgress progress;

		private IQuestModel _model;

		public ActiveQuestStep (IQuestModel model, QuestStepVO vo) {
			// On any of these inputs it only warns and returns, leaving quest, stepVO and progress
			// unset.
			if(model == null || vo == null || model.active == null || model.active.Count == 0){
				Debug.LogWarning("Could not figure out active quest");
				return;
			}

			stepVO = vo;

			quest = model.active[vo.questId];

			progress = quest.stepProgress[quest.VO.steps.IndexOf(vo)];
		}

		/** without performing onFinishActions */
		public bool completeAndAdvance () {
			// Jumps straight to Rewarded, so ActivateNextStep treats this step as complete.
			progress.state = ObjectiveState.Rewarded;
			return quest.ActivateNextStep();
		}
	}
}
