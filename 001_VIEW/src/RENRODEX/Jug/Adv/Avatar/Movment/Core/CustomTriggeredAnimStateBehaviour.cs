using UnityEngine;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core
{
    /// <summary>
    /// Sits on the actor controller's custom triggered-animation state (ActorHashIDs.customTriggerState).
    /// Each frame it hands the state to the actor's ActorAnimation, which fades back to locomotion
    /// near the clip's end; when the state is left, the triggered animation is done, which
    /// ActorAnimationView waits for.
    /// </summary>
    public class CustomTriggeredAnimStateBehaviour : StateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameObject actor;
            if (ActorAnimation.ActorGameObjectsByAnimator.TryGetValue(animator, out actor))
            {
                actor.GetComponent<ActorAnimation>().OnAnimationFrame(stateInfo);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameObject actor;
            if (ActorAnimation.ActorGameObjectsByAnimator.TryGetValue(animator, out actor))
            {
                actor.GetComponent<EngagedInPlace>().TriggeredAnimationDone = true;
            }
        }
    }
}
