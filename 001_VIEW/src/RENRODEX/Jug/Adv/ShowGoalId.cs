using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Console show_goal_id: logs the active goal, its script element (1-based) and action, or the
    /// current goal when none is engaged.
    /// </summary>
    public class ShowGoalId : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            GoalVO goal = model.activeGoal;
            if (goal != null)
            {
                ScriptElementVO element = model.activeScriptElement;
                Debug.Log("Goal: " + goal.id + ", script element " + (goal.currentScriptElementIndex + 1) + "/" + goal.scriptElements.Count
                          + (element != null ? " (" + element.actionStr + ")" : string.Empty));
            }
            else if (model.currentGoal != null)
            {
                Debug.Log("No goal engaged; current goal: " + model.currentGoal.id);
            }
            else
            {
                Debug.Log("No goal engaged");
            }
        }
    }
}
