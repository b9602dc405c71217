/*
 * Keyboard controller that moves the actor only through ActorControllerCrossbar calls, with no
 * animation input. Each frame, WASD move the actor forward or sideways at walk speed 2, or run
 * speed 5 with Shift held. The arrow keys rotate it at 2, and Space jumps while the actor is
 * grounded. It registers on Start but keeps neither returned context and reports null for both.
 */
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

using System;

using UnityEngine;

using Object = UnityEngine.Object;
using AnimatorContext = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation.AnimatorContext;
using Context = VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement.Context;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
    public class KeyboardRaw : MonoBehaviour, IActorBehavior {
        private ActorMovement mover;
        private ActorControllerCrossbar crossbar;

        private float walkSpeed = 2f;
        private float runSpeed = 5f;
        private float turnSpeed = 2f;

        private float jump = 5;

        private void Start() {
            crossbar = GetComponent<ActorControllerCrossbar>();

            AnimatorContext aContext;
            Context moverContext;

            // The returned contexts live only in these locals and are never changed here.
            crossbar.RegisterController(this, out moverContext, out aContext); 
            mover = GetComponent<ActorMovement>();
        }

        public AnimatorContext GetAnimatorContext() {
            return null;
        }

        public Context GetMovementContext() {
            return null;
        }

        /// <summary>
        /// Merges are ignored because this behaviour holds no context.
        /// </summary>
        public void MergeAnimatorContext(AnimatorContext context) { }
        public void MergeMovementContext(Context context) { }

        private void Update() {
            var running = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            var speed = running ? runSpeed : walkSpeed;

            // Each key is checked on its own, so holding opposite keys sends one positive and one
            // negative call in the same frame.
            if (Input.GetKey(KeyCode.W)) {
                crossbar.MoveForward(this, speed);
            }
            if (Input.GetKey(KeyCode.S)) {
                crossbar.MoveForward(this, -speed);
            }
            if (Input.GetKey(KeyCode.A)) {
                crossbar.MoveRight(this, -speed);
            }
            if (Input.GetKey(KeyCode.D)) {
                crossbar.MoveRight(this, speed);
            }

            if (Input.GetKey(KeyCode.LeftArrow)) {
                crossbar.RotateRight(this, -turnSpeed);
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                crossbar.RotateRight(this, turnSpeed);
            }

            // Allowed only on the frame Space is pressed and while ActorMovement reports grounded.
            // The jump is a velocity of 5 along the actor's up axis.
            if (Input.GetKeyDown(KeyCode.Space) && mover.grounded) {
                crossbar.MoveByVelocity(this, transform.up * jump);
            }
        }
    }
}
