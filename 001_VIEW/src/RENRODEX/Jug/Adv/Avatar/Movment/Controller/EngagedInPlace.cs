/*
 * Actor behaviour for standing in place while scripted animations play. On Start it registers with
 * the sibling ActorControllerCrossbar, which hands back movement and animator contexts. It then
 * turns off gravity, marks the actor as a nav-mesh obstacle and enables custom animations. Other
 * code turns the actor with LookAt and drives its animations through SetTriggeredAnim and
 * SetAmbientAnim, which write into the animator context.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class EngagedInPlace : MonoBehaviour, IActorBehavior
    {
        /// <summary>
        /// Set to true at the end of Start and to false by each SetTriggeredAnim. No code in this
        /// class sets it back to true.
        /// </summary>
        public bool TriggeredAnimationDone { get; set; }

        private ActorControllerCrossbar crossbar;
        private AnimatorContext animatorContext;

        public AnimatorContext GetAnimatorContext()
        {
            return animatorContext;
        }

        public Context GetMovementContext()
        {
            return null;
        }

        public void MergeAnimatorContext(AnimatorContext context)
        {
            animatorContext.Merge(context);
        }

        public void MergeMovementContext(Context context) { }

        /// <summary>
        /// animatorContext is assigned only here, so MergeAnimatorContext, SetTriggeredAnim and
        /// SetAmbientAnim need Start to have run first.
        /// </summary>
        private void Start()
        {
            crossbar = GetComponent<ActorControllerCrossbar>();

            Context moverContext;

            crossbar.RegisterController(this, out moverContext, out animatorContext);

            moverContext.useGravity = false;
            moverContext.navMeshObstacle = true;

            animatorContext.enableCustomAnimations = true;

            TriggeredAnimationDone = true;
        }

        public void LookAt(Vector3 position)
        {
            // The part of the offset along gravity is removed, so the actor turns only about the
            // vertical axis, with up taken as the opposite of gravity. Example: a target 2 units
            // ahead and 1 unit above gives a level rotation facing forward.
            var vec = position - transform.position;
            var faceVec = Vector3.ProjectOnPlane(vec, Physics.gravity);
            var upImpliedRotationTarget = Quaternion.LookRotation(faceVec, -Physics.gravity);
            crossbar.SetRotation(this, upImpliedRotationTarget);
        }

        /// <summary>
        /// A clip with the same name as the current trigger clip counts as existing. Without props,
        /// a new clip resets transitionToIdleDuration to -1, while repeating the same clip keeps
        /// the earlier value.
        /// </summary>
        public void SetTriggeredAnim(AnimationClip clip, AnimationProperties props = null)
        {
            var existing = false;
            animatorContext.invalidatedFrameCounter = 0;

            if (animatorContext != null && animatorContext.customAnimTriggerClip != null)
            {
                existing = clip.name == animatorContext.customAnimTriggerClip.name;
            }

            animatorContext.customAnimTriggerClip = clip;
            animatorContext.customAnimTrigger = true;

            if (props != null)
            {
                // Props change the context only with values above these thresholds. A transition
                // of 0.001 or less, or a length of 0 or less, leaves the earlier value in place.
                if (props.transitionToIdleDuration > 0.001f) {
                    animatorContext.transitionToIdleDuration = props.transitionToIdleDuration;
                }

                if (props.animationLength > 0.0f)
                {
                    animatorContext.customAnimTriggerDuration = props.animationLength;
                }
            }
            else
            {
                if (!existing)
                {
                    animatorContext.transitionToIdleDuration = -1;
                }
            }

            TriggeredAnimationDone = false;
        }

        /// <summary>
        /// A null clip turns ambient playback off but leaves the last ambient clip stored in the
        /// context.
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
