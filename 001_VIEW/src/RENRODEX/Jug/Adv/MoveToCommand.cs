/*
 * Three event commands drive actor movement in the adventure model: MoveToCommand sends an actor
 * toward a position, NavigateCommand sends it to a labelled location, and
 * NavigationCompleteCommand clears both movement flags when the trip ends. Each looks the actor up
 * by the id in the event, sets its moveTo and navigate flags, and dispatches MOVE_CHANGED or
 * NAV_CHANGED so listeners can react. For the player actor they also keep model.isPlayerMoving in
 * step. On completion, any pending model.nextGoal is handed to COMMAND_ENGAGE_GOAL.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class MoveToCommand : EventCommand
    {
        public MoveToCommand() : base() { }

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            NavigateParams navParams = evt.data as NavigateParams;
            if (navParams == null || string.IsNullOrEmpty(navParams.actorID))
            {
                Debug.LogError("Navigate data missing");
                return;
            }

            // The player only moves this way when free navigation is on in both the model flag and
            // the config; if either is false, the request is dropped and no event is sent.
            if (navParams.actorID == model.playerActorId && (model.freeNavEnabled == false || model.configValues.free_navigation_enabled == false))
            {
                return;
            }

            ActorVO actor = model.getActorByID(navParams.actorID);
            actor.moveTarget = navParams.position;
            actor.moveTo = true;

            dispatcher.Dispatch(ActorEvents.MOVE_CHANGED, actor);

            if (navParams.actorID == model.playerActorId)
            {
                model.isPlayerMoving = true;

                // A manual move clears any queued goal, so NavigationCompleteCommand will not
                // engage one when this trip ends.
                model.nextGoal = null;
            }
        }
    }

    public class NavigateCommand : EventCommand
    {
        public NavigateCommand() : base() { }

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            NavigateParams navParams = evt.data as NavigateParams;
            if (navParams == null || string.IsNullOrEmpty(navParams.actorID))
            {
                Debug.LogError("Navigate data missing");
                return;
            }

            ActorVO actor = model.getActorByID(navParams.actorID);
            // Navigation targets a location label rather than a point, and it clears moveTo so the
            // two movement modes are never both set.
            actor.currentPosition = navParams.destinationLocationLabel;
            actor.moveTo = false;
            actor.navigate = true;

            dispatcher.Dispatch(ActorEvents.NAV_CHANGED, actor);

            if (navParams.actorID == model.playerActorId)
            {
                model.isPlayerMoving = true;
            }
        }
    }

    public class NavigationCompleteCommand : EventCommand
    {
        public NavigationCompleteCommand() : base() { }

        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            string actorId = evt.data as string;
            ActorVO actor = model.getActorByID(actorId);
            actor.moveTo = false;
            actor.navigate = false;

            dispatcher.Dispatch(ActorEvents.NAV_CHANGED, actor);

            if (actorId == model.playerActorId)
            {
                model.isPlayerMoving = false;

                // This engages a goal that is still pending when the player arrives; a player
                // MoveTo in between sets nextGoal to null, and this step is skipped.
                if(model.nextGoal != null)
                {
                    dispatcher.Dispatch(AdvEvents.COMMAND_ENGAGE_GOAL, model.nextGoal);
                }              
            }
        }
    }
}
