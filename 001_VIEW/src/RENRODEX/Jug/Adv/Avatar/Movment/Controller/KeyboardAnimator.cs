/*
 * Keyboard controller that steers the actor only through animation inputs, apart from jumping.
 * Each frame, W and S write moveY, A and D write moveX, the arrow keys write spin, and Shift
 * switches to the run value. It registers with the ActorControllerCrossbar on Start and makes no
 * direct move calls, so motion depends on whatever reads the animator context.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class KeyboardAnimator : MonoBehaviour, IActorBehavior {
        private ActorControllerCrossbar crossbar;
        private ActorMovement mover;

        /// <summary>
        /// This initial object is replaced by the context that RegisterController hands back in
        /// Start.
        /// </summary>
        private AnimatorContext animatorContext = new AnimatorContext();

        private float walkSpeed = 1f;
        private float runSpeed = 2f;
        private float turnSpeed = 2f;

        private float jump = 5;

        private void Start() {
            crossbar = GetComponent<ActorControllerCrossbar>();

            Context moverContext;

            crossbar.RegisterController(this, out moverContext, out animatorContext);
            mover = GetComponent<ActorMovement>();
        }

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

        private void Update() {
            var running = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            // Opposite keys cancel out: W and S held together give moveY 0. Example: Shift with W
            // gives moveY 2, and W alone gives 1.
            var speed = running ? runSpeed : walkSpeed;

            var vert = 0.0f;
            if (Input.GetKey(KeyCode.W)) {
                vert += speed;
            }
            if (Input.GetKey(KeyCode.S)) {
                vert += -speed;
            }

            animatorContext.moveY = vert;

            var horiz = 0.0f;
            if (Input.GetKey(KeyCode.A)) {
                horiz += -speed;
            }
            if (Input.GetKey(KeyCode.D)) {
                horiz += speed;
            }
            
            animatorContext.moveX = horiz;

            var turn = 0.0f;
            if (Input.GetKey(KeyCode.LeftArrow)) {
                turn += -turnSpeed;
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                turn += turnSpeed;
            }

            animatorContext.spin = turn;

            // GetKeyDown is true only on the frame the key is pressed, and a jump is allowed only
            // while ActorMovement reports grounded. The jump is a velocity of 5 along the actor's
            // own up axis.
            if (Input.GetKeyDown(KeyCode.Space) && mover.grounded) {
                crossbar.MoveByVelocity(this, transform.up * jump);
            }
        }
    }
}
