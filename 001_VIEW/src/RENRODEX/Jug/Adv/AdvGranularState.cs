using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The steps of an adventure's flow, in order.
    /// </summary>
    public enum AdvFlowStep
    {
        /// <summary>Sheet, level bundle and avatars loading; the rules check comes next.</summary>
        LOADING,
        /// <summary>Rules passed; SetupWorldCommand is placing actors and views.</summary>
        SETTING_UP_WORLD,
        /// <summary>The world is up: goals are started, engaged and completed.</summary>
        PLAYING,
        /// <summary>Every goal is complete; the reward popup is up.</summary>
        COMPLETE,
        /// <summary>The adventure is quitting.</summary>
        EXITED
    }

    /// <summary>
    /// The current state of the adventure's flow. Each method is one milestone; it is taken only
    /// in the step it belongs to (a milestone out of order is logged and ignored) and sends the
    /// events that start the next step.
    /// </summary>
    public class AdvGranularState
    {
        private readonly AdvFiniteController controller;

        public AdvGranularState(AdvFiniteController controller)
        {
            this.controller = controller;
            step = AdvFlowStep.LOADING;
        }

        public AdvFlowStep step { get; private set; }

        private AdvModel model
        {
            get { return controller.model; }
        }

        private bool Expect(AdvFlowStep expected, string milestone)
        {
            if (step == expected)
            {
                return true;
            }
            Debug.LogWarning("Adventure flow: " + milestone + " ignored in step " + step);
            return false;
        }

        /// <summary>
        /// The level's rules were checked (RulesCheckMediator). A pass sets the world up
        /// (MODEL_CHECK_RULES_SUCCESS runs SetupWorldCommand); a failure ends the adventure
        /// through DIE.
        /// </summary>
        public void RuleCheckComplete(bool success)
        {
            if (!Expect(AdvFlowStep.LOADING, "RuleCheckComplete"))
            {
                return;
            }

            if (success)
            {
                Debug.Log("Adventure flow: rules check passed, setting up the world");
                step = AdvFlowStep.SETTING_UP_WORLD;
                controller.dispatcher.Dispatch("MODEL_CHECK_RULES_SUCCESS");
            }
            else
            {
                Debug.LogError("Adventure flow: the level failed its rules check");
                model.loadError = "RULES_CHECK_FAILED";
                step = AdvFlowStep.EXITED;
                controller.dispatcher.Dispatch(EventManager.DIE);
            }
        }

        /// <summary>
        /// SetupWorldCommand has placed everything: the first goal to play becomes current, the
        /// loading screen goes (COMMAND_LOAD), views learn the model is ready and the script items'
        /// objects are precached.
        /// </summary>
        public void WorldIsSetUp()
        {
            if (!Expect(AdvFlowStep.SETTING_UP_WORLD, "WorldIsSetUp"))
            {
                return;
            }

            step = AdvFlowStep.PLAYING;
            if (model.activityState != null)
            {
                model.activityState.SetGoalsTotal(model.goals.Count);
            }
            model.currentGoal = NextGoal(model.firstGoal);
            Debug.Log("Adventure flow: world set up, current goal " + (model.currentGoal != null ? model.currentGoal.id : "none"));

            controller.dispatcher.Dispatch("COMMAND_LOAD");
            controller.dispatcher.Dispatch("MODEL_READY");
            controller.dispatcher.Dispatch("COMMAND_PRECACHE_OBJECTS");
        }

        /// <summary>
        /// The active goal's last script element is done: its on-complete actions run, progress is
        /// counted, its quest step completes, the goal is left (COMMAND_DISENGAGE_GOAL), and either
        /// its next goal starts or, with every goal done, the adventure completes
        /// (MODEL_ALL_GOALS_COMPLETED opens the reward popup; a first completion runs the
        /// activity's first-time reward, as a pronunciation's does).
        /// </summary>
        public void GoalCompleted()
        {
            if (!Expect(AdvFlowStep.PLAYING, "GoalCompleted"))
            {
                return;
            }

            GoalVO goal = model.activeGoal;
            if (goal == null)
            {
                Debug.LogWarning("Adventure flow: GoalCompleted without an active goal");
                return;
            }

            Debug.Log("Adventure flow: goal " + goal.id + " completed");
            goal.isComplete = true;
            goal.performOnCompleteActions();

            int completed = model.completedGoals.Count;
            if (model.activityState != null)
            {
                model.activityState.SetGoalsCompleted(completed);
            }
            ActiveQuestStep questStep = model.questModel != null ? model.questModel.getActiveQuestStep(goal.id) : null;
            if (questStep != null && questStep.progress.state != ObjectiveState.Rewarded)
            {
                questStep.completeAndAdvance();
            }

            controller.dispatcher.Dispatch("MODEL_GOAL_COMPLETED", goal);
            controller.dispatcher.Dispatch("COMMAND_DISENGAGE_GOAL");

            if (completed >= model.goals.Count)
            {
                step = AdvFlowStep.COMPLETE;
                model.complete = true;
                model.currentGoal = null;
                Debug.Log("Adventure flow: all goals completed");
                if (model.activityState != null && model.activityState.IsNewUserAdv())
                {
                    string reward = model.dataProvider.Get<string>(Adventure.Activities.first_time_reward);
                    if (!string.IsNullOrEmpty(reward))
                    {
                        new Shell().Queue(reward);
                    }
                }
                controller.dispatcher.Dispatch("MODEL_ALL_GOALS_COMPLETED");
                return;
            }

            model.currentGoal = NextGoal(goal.nextGoal);
            if (goal.nextGoal != null && !goal.nextGoal.isComplete)
            {
                controller.dispatcher.Dispatch("COMMAND_START_GOAL", goal.nextGoal.id);
            }
        }

        /// <summary>
        /// The player chose to leave the finished adventure (reward popup): it quits, and with
        /// replay set the map starts it again; leaving a first completion moves the map on from
        /// it (map_advance, as a finished pronunciation does).
        /// </summary>
        public void CompleteExit(bool replay)
        {
            if (step == AdvFlowStep.EXITED)
            {
                Debug.LogWarning("Adventure flow: CompleteExit ignored, already exited");
                return;
            }

            Debug.Log("Adventure flow: exit" + (replay ? " and replay" : string.Empty));
            step = AdvFlowStep.EXITED;
            if (!replay && model.complete && model.activityState != null && model.activityState.IsNewUserAdv())
            {
                PostOffice.Instance.Post("map", "map_advance false " + model.id);
            }
            controller.dispatcher.Dispatch("COMMAND_QUIT", replay.ToString());
        }

        /// <summary>
        /// The given goal if it is still to do, else the first goal still to do, else null.
        /// </summary>
        private GoalVO NextGoal(GoalVO preferred)
        {
            if (preferred != null && !preferred.isComplete)
            {
                return preferred;
            }
            return model.goals.FirstOrDefault(g => !g.isComplete);
        }
    }
}
