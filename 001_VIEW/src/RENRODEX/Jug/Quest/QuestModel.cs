/*
 * Central quest store: quest definitions by id, all step definitions, the granted quests and the
 * selected one, plus two visibility flags whose setters announce changes. Load order is AddQuestVO
 * for each quest, then ResolveAllData to attach steps to their quests, then grantQuest to create
 * runtime state. QuitCommand empties the store with Clear.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Quest
{
	public class QuestModel : IQuestModel
	{
		[Inject] public IEventDispatcher dispatcher { get; set; }

		private bool _questStatusVisible;
		private bool _questIconVisible;

		public string moduleName { get ; set; }
		public Dictionary<string, QuestVO> Quests { get; set; }
		public List<QuestStepVO> QuestSteps{ get; set; }
		public List<QuestVO> QuestList { get; set;  }
		public ActiveQuest selectedQuest { get; set; }

		/// when true automatically makes the status screen visible when a quest step is activated.
		public bool autoPopStatusOnNewGoal { get; set; }
		public bool showGoalStatusAsGreyUntilAGoalisComplete { get; set; }
		
		/// <summary>
		/// Granted quests keyed by quest id; entries are added only by grantQuest.
		/// </summary>
		public Dictionary<string, ActiveQuest> active { get; set; }

		public bool questStatusVisible 
		{
			get{ return _questStatusVisible; }
			// Dispatches on every set, even when the value is unchanged.
			set{ _questStatusVisible = value; dispatcher.Dispatch(QuestEvent.QUEST_STATUS_UI_VISIBLE_CHANGED); }
		}

		public bool questIconVisible 
		{
			get{ return _questIconVisible; }
			set{ _questIconVisible = value; dispatcher.Dispatch(QuestEvent.QUEST_ICON_UI_VISIBLE_CHANGED); }
		}

		/// <summary>
		/// The visibility setters need the injected dispatcher, which property injection sets only
		/// after construction, so the constructor sets no visibility flag.
		/// </summary>
		public QuestModel(){
			autoPopStatusOnNewGoal = true;
			Clear ();
		}
		
		public void Clear () {
			active = new Dictionary<string, ActiveQuest>();
			Quests = new Dictionary<string, QuestVO>();
			QuestSteps = new List<QuestStepVO>();
			QuestList = new List<QuestVO>();
			selectedQuest = null;

			moduleName = "QuestModel";
		}

		public void AddQuestVO(QuestVO q) {
			// A repeated id replaces the earlier definition; QuestList is not touched.
			Quests[q.id] = q;
		}
		
		public void ResolveAllData () {
			// Steps are appended, not deduplicated, so a second call lists every step twice in its
			// quest.
			foreach (QuestStepVO q in this.QuestSteps) {
				q.model = this;
				q.ResolveData();
			}
		}

		public void grantQuest (string questId) {
			// A second grant is ignored and keeps the existing progress.
			if(active.ContainsKey(questId))
			{
				return;
			}

			// Throws KeyNotFoundException when questId was never added.
			ActiveQuest q = new ActiveQuest(this, Quests[questId]);

			active[questId] = q; 

			if(q.progress.state == ObjectiveState.NotAquired)
			{
				q.progress.state = ObjectiveState.New;
			}

			if(q.progress.state == ObjectiveState.InProgress)
			{
				q.progress.state = ObjectiveState.New;
			}

			// Needs at least one step. Example: a fresh quest (all 0) ends with the quest New and
			// step 0 New; a quest whose step 0 is Rewarded keeps its own state unless it was
			// NotAquired or InProgress.
			if(q.stepProgress[0].state == ObjectiveState.NotAquired)
			{
				q.stepProgress[0].state = ObjectiveState.New;
			}

			if(q.stepProgress[0].state != ObjectiveState.Rewarded)
			{
				q.progress.state = ObjectiveState.New;
			}

			selectedQuest = q;

			dispatcher.Dispatch(QuestEvent.MODEL_QUEST_UPDATE);
		}

		public ActiveQuestStep getActiveQuestStep ( string id ){
			foreach (QuestStepVO vo in QuestSteps) {
				if(vo.id == id){
					return new ActiveQuestStep (this, vo);
				}
			}

			return null;
		}

		public void ClearState()
		{
			// ActiveQuestStep looks up each step's quest in active, so those quests must already
			// be granted.
			foreach(QuestStepVO vo in QuestSteps)
			{
				ActiveQuestStep qvo = new ActiveQuestStep(this, vo);

				qvo.progress.state = ObjectiveState.NotAquired;
			}

			foreach(QuestVO vo in QuestList)
			{
				ActiveQuest ac = new ActiveQuest( this, vo );

				ac.progress.state = ObjectiveState.New;
			}

			// Requires QuestList to hold at least one quest.
			ActiveQuest c = new ActiveQuest(this, QuestList[0]);

			c.stepProgress[0].state = ObjectiveState.New;
		}
	}
}
