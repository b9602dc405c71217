/*
 * Cheat that completes the active goal: with a goal and script element active and cheats enabled,
 * it marks every script element complete and calls GoalCompleted on the main controller's state.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class FinishGoalCheatCommand : EventCommand
    {

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            if (model.activeGoal == null || model.activeScriptElement == null)
            {
                return;
            }

            if (!model.cheatsEnabled)
            {
                return;
            }

            model.scriptElements.ForEach(x =>
            {
                x.isComplete = true;
            });

            AdvFiniteController.main.state.GoalCompleted();
        }
    }
}
