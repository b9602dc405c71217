using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Console skip_current_goal: stops the running script element and completes the active goal
    /// as if its last element had finished.
    /// </summary>
    public class SkipCurrentGoalCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            GoalVO goal = model.activeGoal;
            if (goal == null)
            {
                Debug.LogError("skip_current_goal: no goal is active");
                return;
            }

            if (model.activeScriptElement != null)
            {
                model.activeScriptElement.action.Abort();
                model.activeScriptElement = null;
            }

            goal.isComplete = true;
            AdvFiniteController.main.state.GoalCompleted();
        }
    }
}
