/*
 * Reacts to an actor entering a goal spot. Only when that actor is the player and a goal is
 * waiting in model.nextGoal does it dispatch COMMAND_ENGAGE_GOAL with that goal. Arrivals of any
 * other actor are ignored.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class GoalEnteredCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            string actorId = evt.data as string;

            if (actorId == model.playerActorId)
            {
                if (model.nextGoal != null)
                {
                    dispatcher.Dispatch(AdvEvents.COMMAND_ENGAGE_GOAL, model.nextGoal);
                }
            }
        }
    }
}
