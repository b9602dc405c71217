/*
 * Sets or clears an actor's leader from FollowParams and announces the change with FOLLOW_CHANGED.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class FollowCommand : EventCommand
    {
        #region Variable Declarations

        [Inject]
        public IAdvModel model { get; set; }
        #endregion

        #region Execution
        public override void Execute()
        {
            FollowParams fParams = evt.data as FollowParams;

            // Missing params or a missing actor are logged, and nothing changes.
            if (fParams == null || fParams.actor == null)
            {
                Debug.LogError("Follower data missing");
                return;
            }

            fParams.actor.leader = fParams.actorFollowTarget;
            // follow is true only when there is a leader, so a null target stops following.
            fParams.actor.follow = fParams.actor.leader != null;

            dispatcher.Dispatch(ActorEvents.FOLLOW_CHANGED, fParams.actor);
        }
        #endregion

    }
}
