/*
 * Test scene root that launches the quest context and then fills the model with four sample quests
 * of 17 steps each. Steps name their quest by id, so ResolveAllData can attach them. Three quests
 * are granted, leaving the fourth unacquired, and the scene ends with the icon shown and the
 * status page hidden.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestSceneTestSuiteRoot : ContextView {

		[Inject] public IQuestModel model { get; set; }
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)] public IEventDispatcher crossDispatcher { get; set; }

		private void Awake () {
			context = new QuestContext (this, ContextStartupFlags.MANUAL_LAUNCH);
		}

		private void Start () {
			context.Launch ();

			// Quests must be added before ResolveAllData, since each step finds its quest in
			// Quests by questId.
			model.AddQuestVO(_genSampleQuest("Sample Quest One"));
			model.AddQuestVO(_genSampleQuest("Sample Quest Two"));
			model.AddQuestVO(_genSampleQuest("Sample Quest Three"));
			model.AddQuestVO(_genSampleQuest("Sample Quest Four"));

			crossDispatcher.AddListener(QuestEvent.QUEST_START_STEP_ACTIVITY, _cheatProgress);
			
			model.ResolveAllData();

			// Each grant selects its quest, so Sample Quest Three ends up selected.
			model.grantQuest("Sample Quest One");
			model.grantQuest("Sample Quest Two");
			model.grantQuest("Sample Quest Three");

			model.questStatusVisible = false;
			model.questIconVisible = true;
		}

		private QuestVO _genSampleQuest(string name){
			QuestVO sampleQuest = new QuestVO();
			sampleQuest.title = name;
			sampleQuest.id = name;
			sampleQuest.iconURL = "https://cdn2.iconfinder.com/data/icons/windows-8-metro-style/128/map_marker.png";
			sampleQuest.description = "Sample Description for " + name + "of the quest created by the quest quest test suite. Good Luck!";

			for (int i = 0; i < 17; i++) {
				QuestStepVO sampleQuestStep = _genSampleQuestStep("sample step " + i, name);

				model.QuestSteps.Add(sampleQuestStep);
			}

			return sampleQuest;
		}

		private void _cheatProgress(){
		}

		private QuestStepVO _genSampleQuestStep(string name, string questId) {
			QuestStepVO s = new QuestStepVO();

			s.descriptionStr = "Sample Description for " + name + ".";
			// Step ids repeat across quests, so getActiveQuestStep by id returns the first quest's
			// step.
			s.id = name;
			s.questId = questId;

			return s;
		}
	}
}
