/*
 * Behaviour that holds the actor still while allowing custom animations. On Start it registers
 * with the ActorControllerCrossbar and sets the returned movement context to no gravity,
 * kinematic, nav-mesh obstacle and movement disabled. It also enables custom animations in the
 * animator context, and SetAmbientAnim then sets or clears an ambient clip.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class MovementDisabled : MonoBehaviour, IActorBehavior {
        private ActorControllerCrossbar crossbar;
        /// <summary>
        /// Assigned only in Start, so MergeAnimatorContext and SetAmbientAnim need Start to have
        /// run first.
        /// </summary>
        private AnimatorContext animatorContext;

        public AnimatorContext GetAnimatorContext() {
            return animatorContext;
        }

        public Context GetMovementContext() {
            return null;
        }

        public void MergeAnimatorContext(AnimatorContext context) {
            animatorContext.Merge(context);
        }

        public void MergeMovementContext(Context context) { }

        private void Start() {
            crossbar = GetComponent<ActorControllerCrossbar>();

            Context moverContext;

            crossbar.RegisterController(this, out moverContext, out animatorContext);
            moverContext.useGravity = false;
            moverContext.navMeshObstacle = true;
            moverContext.isKinematic = true;
            moverContext.disableMovement = true;

            animatorContext.enableCustomAnimations = true;
        }

        /// <summary>
        /// Passing null turns ambient playback off but leaves the last clip stored in the context.
        /// </summary>
        public void SetAmbientAnim(AnimationClip clip)
        {
            if (clip != null)
            {
                animatorContext.customAnimAmbientClip = clip;
            }
            animatorContext.customAnimAmbient = (clip != null);
        }
    }
}
