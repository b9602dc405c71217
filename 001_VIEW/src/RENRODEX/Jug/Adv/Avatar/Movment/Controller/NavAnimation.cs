/*
 * Navigation behaviour that moves the actor through animation instead of direct movement. On Start
 * it registers with the ActorControllerCrossbar and enables animation-driven movement. Each frame,
 * while its NavCommon reports the trip as not complete, it turns NavCommon's speed, direction and
 * angle into moveY and spin, using two step tables. Once navigation is complete it sets all three
 * animator inputs to zero. Other code steers it through navInfo and MergeNavCommon.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class NavAnimation : MonoBehaviour, INav, IActorBehavior {
        /// <summary>
        /// Created in Start from this transform, so MergeNavCommon and Update need Start to have
        /// run first.
        /// </summary>
        public NavCommon navInfo { get; private set; }

        private ActorControllerCrossbar crossbar;

        private AnimatorContext animatorContext = new AnimatorContext();
        private Context moverContext = new Context();

        /// <summary>
        /// Steps handed to NavCommon.GetSpeed, each pairing a distance with a forward speed. How a
        /// value is chosen between steps is up to NavCommon.
        /// </summary>
        private NavCommon.SpeedStep[] speedSteps = new NavCommon.SpeedStep[] {
            new NavCommon.SpeedStep{
                distance = 0.5f,
                speed = 0.5f,
            },
            new NavCommon.SpeedStep{
                distance = 1f,
                speed = 1f,
            },
            new NavCommon.SpeedStep{
                distance = 5f,
                speed = 1f,
            },
            new NavCommon.SpeedStep{
                distance = 6f,
                speed = 2f,
            }
        };

        /// <summary>
        /// Steps handed to NavCommon.GetTurnSpeed, which picks the size of the spin from them.
        /// </summary>
        private NavCommon.SpeedStep[] angularSpeedSteps = new NavCommon.SpeedStep[] {
            new NavCommon.SpeedStep{
                distance = 5f,
                speed = 0.5f,
            },
            new NavCommon.SpeedStep{
                distance = 10f,
                speed = 1f,
            },
            new NavCommon.SpeedStep{
                distance = 15f,
                speed = 1f,
            },
            new NavCommon.SpeedStep{
                distance = 20f,
                speed = 2f,
            }
        };

        private float speedLimit;

        /// <summary>
        /// In degrees. When the target lies further off than this, moveY is 0 and the actor only
        /// turns.
        /// </summary>
        private float moveForwardAngle = 30;

        public AnimatorContext GetAnimatorContext() {
            return animatorContext;
        }

        public Context GetMovementContext() {
            return moverContext;
        }

        public void MergeAnimatorContext(AnimatorContext context) {
            animatorContext.Merge(context);
        }

        public void MergeMovementContext(Context context) {
            moverContext.Merge(context);
        }

        public void MergeNavCommon(NavCommon navCommon) {
            navInfo.Merge(navCommon);
        }

        private void Start() {
            navInfo = new NavCommon(transform);

            crossbar = GetComponent<ActorControllerCrossbar>();
            crossbar.RegisterController(this, out moverContext, out animatorContext);
            moverContext.animationMovementEnabled = true;
        }

        private void Update() {
            if (!navInfo.complete) {
                var speed = navInfo.GetSpeed(speedSteps);

                // A positive speedLimit caps the speed. Zero or below means no cap.
                if (speedLimit > 0 && speed > speedLimit) {
                    speed = speedLimit;
                }

                var velocity = navInfo.direction * speed;

                var angle = navInfo.angle;
                // Forward animation speed is the part of the velocity along the actor's facing.
                // Example: with a unit direction 20 degrees off forward and speed 1, moveY is
                // about 0.94.
                if (Mathf.Abs(angle) < moveForwardAngle) {
                    animatorContext.moveY = Vector3.Dot(velocity, transform.forward);
                } else {
                    animatorContext.moveY = 0;
                }

                var angularSpeed = navInfo.GetTurnSpeed(angularSpeedSteps);
                // Only the sign of angle decides the spin direction here: a negative angle gives
                // negative spin, and zero or positive gives positive spin of the same size.
                if (angle < 0) {
                    animatorContext.spin = -angularSpeed;
                } else {
                    animatorContext.spin = angularSpeed;
                }
            } else {
                // moveX is never written during navigation. It is only reset here.
                animatorContext.moveY = 0;
                animatorContext.moveX = 0;
                animatorContext.spin = 0;
            }
        }

        private void OnDrawGizmosSelected() {
            if (navInfo != null) {
                navInfo.OnDrawGizmosSelected();
            }
        }
    }
}
