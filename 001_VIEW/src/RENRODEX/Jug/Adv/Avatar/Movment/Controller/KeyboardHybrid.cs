/*
 * Keyboard controller that moves the actor directly and also feeds matching animation values. Each
 * frame, held keys call MoveForward, MoveRight and RotateRight on the ActorControllerCrossbar with
 * movement speeds, and the same keys write moveY, moveX and spin using separate animation speeds.
 * On Start it registers with the crossbar and turns off animation-driven movement in the returned
 * context, so motion comes from the crossbar calls and the animator values only follow them.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class KeyboardHybrid : MonoBehaviour, IActorBehavior {
        private ActorMovement mover;
        private ActorControllerCrossbar crossbar;

        private AnimatorContext animatorContext = new AnimatorContext();
        /// <summary>
        /// Both contexts are replaced by the ones RegisterController hands back. After that,
        /// GetMovementContext and the Merge methods work on those objects.
        /// </summary>
        private Context moverContext = new Context();

        private float walkSpeed = 2f;
        private float runSpeed = 5f;
        private float turnSpeed = 2f;

        /// <summary>
        /// Animation values are separate from movement speeds: walking moves at 2 but reports 1 to
        /// the animator, and running moves at 5 but reports 2.
        /// </summary>
        private float animationWalkSpeed = 1f;
        private float animationRunSpeed = 2f;
        private float animationTurnSpeed = 2f;

        private float jump = 5;

        private void Start() {
            crossbar = GetComponent<ActorControllerCrossbar>();
            crossbar.RegisterController(this, out moverContext, out animatorContext);
            mover = GetComponent<ActorMovement>();
            // Set after RegisterController because the out parameter replaces the field. A value
            // set earlier would be lost.
            moverContext.animationMovementEnabled = false;
        }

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

        private void Update() {
            var running = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            var speed = running ? runSpeed : walkSpeed;
            var animationSpeed = running ? animationRunSpeed : animationWalkSpeed;

            var vert = 0.0f;
            if (Input.GetKey(KeyCode.W)) {
                // Each held key makes its own crossbar call. With W and S held together, the
                // crossbar receives +speed and -speed in the same frame, while moveY sums to 0.
                crossbar.MoveForward(this, speed);
                vert += animationSpeed;
            }
            if (Input.GetKey(KeyCode.S)) {
                crossbar.MoveForward(this, -speed);
                vert += -animationSpeed;
            }

            animatorContext.moveY = vert;

            var horiz = 0.0f;
            if (Input.GetKey(KeyCode.A)) {
                crossbar.MoveRight(this, -speed);
                horiz += -animationSpeed;
            }
            if (Input.GetKey(KeyCode.D)) {
                crossbar.MoveRight(this, speed);
                horiz += animationSpeed;
            }
            
            animatorContext.moveX = horiz;

            var turn = 0.0f;
            if (Input.GetKey(KeyCode.LeftArrow)) {
                crossbar.RotateRight(this, -turnSpeed);
                turn += -animationTurnSpeed;
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                crossbar.RotateRight(this, turnSpeed);
                turn += animationTurnSpeed;
            }

            animatorContext.spin = turn;

            // Allowed only on the frame Space is pressed and only while grounded. The jump is a
            // velocity of 5 along the actor's up axis.
            if (Input.GetKeyDown(KeyCode.Space) && mover.grounded) {
                crossbar.MoveByVelocity(this, transform.up * jump);
            }
        }
    }
}
