/*
 * Builds the quest that tracks the current adventure's goals and makes it the active quest. The
 * quest is the first entry of the quest model's list, or a generated one when that list is empty.
 * Each goal then becomes a quest step tied to that quest's id. After the quest is added, resolved
 * and granted, its state may be cleared by a reset flag and the goal total is recorded. Goals the
 * adventure already marks complete then have their steps completed. GetGoalName supplies the
 * display names used for the title and the steps.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class PopulateQuestsCommand : EventCommand
    {
        public PopulateQuestsCommand() : base() { }

        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IQuestModel QuestModel { get; set; }
        [Inject]
        public IManagerConfigModel managerConfigModel { get; set; }

        public override void Execute()
        {
            QuestVO questVO;

            // An empty or missing quest list falls back to a generated quest; the error is not
            // logged for the activity whose id is "adventureTest".
            if (null == QuestModel.QuestList || QuestModel.QuestList.Count == 0)
            {
                if (model.activity != null && model.activity.id != "adventureTest")
                {
                    Debug.LogError("Quest doesn't have an id in activty '" + model.id
                                   + "'");
                }

                questVO = new QuestVO();   
                // Named after the first goal, or after the adventure id when there are no goals.
                questVO.title = model.goals.Any() ? GetGoalName(model.goals.First()) : model.id;
                // The id equals the title, so the first goal's name (or the model id) is also the
                // key later passed to grantQuest.
                questVO.id = questVO.title;

                questVO.description = "This Quest was generated from goals not currently associated with a quest.";
            }
            else
            {
                questVO = QuestModel.QuestList[0];
            }

            // Without an activity state, the prefix defaults to "NORMAL".
            questVO.scalar.statePrefix = model.activityState != null ? model.activityState.GetActiveMod() : "NORMAL";

            // Populate the model with data from the current adv activity.
            int goalCount = 0;
            foreach (GoalVO goalVO in model.goals)
            {
                goalCount++;
                // Each goal becomes one step whose id is the goal id, which is how
                // getActiveQuestStep finds it in the final loop.
                QuestStepVO True_goalvo = new QuestStepVO();
                True_goalvo.descriptionStr = GetGoalName(goalVO);
                True_goalvo.id = goalVO.id;

                questVO.scalar.statePrefix = model.activityState != null ? model.activityState.GetActiveMod() : "NORMAL";

                True_goalvo.questId = questVO.id;
                QuestModel.QuestSteps.Add(True_goalvo);


            }
            // The quest and all its steps are in the model before ResolveAllData and grantQuest
            // run on it.
            QuestModel.AddQuestVO(questVO);
            // Load quest XML data from anywhere we can, overriding goals from the adventure.
            QuestModel.ResolveAllData();

            // Ensure the active quest is set to this one.
            QuestModel.grantQuest(questVO.id);

            // Greyed goal status applies only when an activity state exists and reports a new
            // user; otherwise it is false.
            QuestModel.showGoalStatusAsGreyUntilAGoalisComplete = model.activityState != null ? model.activityState.IsNewUserAdv() : false;

            // Reset goals if needed.
            if (model.activityState != null && model.dataProvider.Get<bool>("this.runtime.reset_on_start"))
            {
                // This runs before the completion pass below, so goals the adventure already marks
                // complete are completed again after a reset.
                QuestModel.ClearState();
            }

            if (model.activityState != null)
            {
                // goalCount equals the number of goals in model.goals, counted in the first loop.
                model.activityState.SetGoalsTotal(goalCount);
            }

            // Complete the steps whose goals are already complete
            foreach (GoalVO goalVO in model.goals)
            {
                ActiveQuestStep activeGoalStep = QuestModel.getActiveQuestStep(goalVO.id);
                // Steps already in the Rewarded state are left alone, so completeAndAdvance is not
                // applied to a step that has already paid out.
                if (goalVO.isComplete && activeGoalStep.progress.state != ObjectiveState.Rewarded)
                {
                    activeGoalStep.completeAndAdvance();
                }
            }
        }

        /// <summary>
        /// Picks the native name when use_native_goals is set and the foreign name otherwise. If
        /// the preferred name is empty, it falls back to the other name with a warning, and to the
        /// goal id if both are empty. For example, with use_native_goals false, name_foreign empty
        /// and name_native "Find the key", the result is "Find the key"; with both names empty, it
        /// is goal.id.
        /// </summary>
        public string GetGoalName(GoalVO goal)
        {
            string result = null;
            if (model.configValues.use_native_goals)
            {
                if (!String.IsNullOrEmpty(goal.name_native))
                {
                    result = goal.name_native;
                }
                else
                {
                    Debug.LogWarning("Goal does not have a native name: " + goal.id);
                    result = goal.name_foreign;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(goal.name_foreign))
                {
                    result = goal.name_foreign;
                }
                else
                {
                    Debug.LogWarning("Goal does not have a foreign name: " + goal.id);
                    result = goal.name_native;
                }
            }

            if (String.IsNullOrEmpty(result))
            {
                Debug.LogWarning("Goal does not have any names set: " + goal.id);
                result = goal.id;
            }

            return result;
        }
    }
}
