/*
 * Handles a quest's go button. The event payload is a quest id, and the same string is used to
 * look up both the adventure goal and the active quest step. A goal whose step was already
 * rewarded is reset first. The click and the screen are then logged, and the adventure is asked to
 * start the goal.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class GoToActivityFromQuestCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IQuestModel QuestModel { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        public override void Execute()
        {
            string questId = evt.data as string;
            GoalVO goal = model.getGoalByID(questId);
            ActiveQuestStep questStep = QuestModel.getActiveQuestStep(questId);
            // Only a step that is already rewarded resets its goal before the start request below;
            // steps in any other state start unchanged.
            if (questStep.progress.state == ObjectiveState.Rewarded)
            {
                goal.reset(false);
            }
            analytics.LogEvent(AnalyticsCategories.GOAL, "CLICK_IN", goal.id +"_"+ model.id, 1, 
                               new Dictionary<string, string>(){{AnalyticsParameters.GOAL_ID, questId}});
            analytics.LogScreen("go_button");
            // This goes through the model's own dispatcher rather than the command's, and carries
            // the quest id as the goal id.
            model.dispatcher.Dispatch(AdvEvents.COMMAND_START_GOAL, questId);
        }
    }
}
