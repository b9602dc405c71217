/*
 * Runtime state of one granted quest: an ObjectiveProgress for the quest plus one per step, each
 * keyed by an id built from the quest's persistence id. ActivateNextStep opens the first step not
 * yet acquired and reports whether any step is still unfinished. QuestModel.grantQuest creates
 * these objects and ActiveQuestStep.completeAndAdvance drives them.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Quest {
	public class ActiveQuest
	{
		public QuestVO VO;
		public ObjectiveProgress progress;
		/// <summary>
		/// Parallel to VO.steps: index i here belongs to step i there.
		/// </summary>
		public ObjectiveProgress[] stepProgress;

		private IQuestModel _model;

		public ActiveQuest(IQuestModel m, QuestVO vo)
		{
			_model = m;
			VO = vo;

			progress = new ObjectiveProgress(VO.scalar.GetPersistenceId() + "_state");

			int stepCount = VO.steps.Count;

			stepProgress = new ObjectiveProgress[stepCount];

			for(int i = 0; i < stepCount; i++)
			{
				// Ids look like <persistence id>_<i>_stepstate, so a step's state id depends on
				// its position in VO.steps.
				stepProgress[i] = new ObjectiveProgress(VO.scalar.GetPersistenceId() + "_" + i + "_stepstate");
			}
		}

		[Inject]
		public IExpressionEngine ee { get; set; }

		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }

		public bool ActivateNextStep() {
			int count = VO.steps.Count;
			ObjectiveProgress p = null;
			bool allGoalsComplete = AllGaolsComplete();

			if(allGoalsComplete) 
			{
				progress.state = ObjectiveState.Rewarded;
			}

			// The walk stops at the first step already New, InProgress or Updated, so no new step
			// opens while one is open; finished steps are skipped. Example: states [Rewarded,
			// NotAquired, NotAquired] make step 1 New, mark the quest Updated and return true.
			for(int i = 0; i < count; i++)
			{
				p = stepProgress[i];

				if(p.state == ObjectiveState.InProgress){ break; }
				
				if(p.state == ObjectiveState.New){ break; }

				if(p.state == ObjectiveState.Updated){ break; }

				if(p.state == ObjectiveState.NotAquired)
				{
					p.state = ObjectiveState.New;

					progress.state = ObjectiveState.Updated;
					_model.dispatcher.Dispatch(QuestEvent.MODEL_QUEST_UPDATE);
					break;
				}
			}

			if(_model.autoPopStatusOnNewGoal && !allGoalsComplete)
			{
				_model.questStatusVisible = true;
				_model.questIconVisible = false;
			}
			return !allGoalsComplete;
		}

		private bool AllGaolsComplete() {
			int count = VO.steps.Count;
			ObjectiveProgress p = null;

			for(int i = 0; i < count; i++)
			{
				p = stepProgress[i];

				// Relies on ObjectiveState order: FinishedNotRewarded (4) and Rewarded (5) count
				// as complete, and a quest with zero steps counts as all complete.
				if (p.state < ObjectiveState.FinishedNotRewarded) {
					return false;
				}
			}

			return true;
		}
	}
}
