/*
 * Drives an actor along a NavCommon path by sending ground velocity and rotation to the
 * ActorControllerCrossbar and matching moveY and spin in the animator context. Update moves the
 * actor only while the path is incomplete, this component is the crossbar's controller and
 * delaySwitch has reached 0; otherwise it zeroes all motion. Forward speed comes from accelerator
 * and decelerator step tables read by remaining distance. It is held at a jog until the actor has
 * moved steadily for runThreshTime, and it is eased upward each frame. Turning uses a rotation
 * velocity limited by turnAcceleration and snaps to the final heading when one step would
 * overshoot.
 */
using UnityEngine;
using UnityEngine.AI;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
	public class NavHybrid : MonoBehaviour, INav, IActorBehavior {
		ActorControllerCrossbar crossbar;
		AnimatorContext animatorContext = new AnimatorContext ();
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		NavCommon.SpeedStep[] acceleratorSpeedSteps = new NavCommon.SpeedStep[] {
				new NavCommon.SpeedStep{distance = 0.5f, speed = 0.5f},
				new NavCommon.SpeedStep{distance = 1f, speed = 1f},
				new NavCommon.SpeedStep{distance = 10f, speed = 1f},
				new NavCommon.SpeedStep{distance = 11f, speed = 2f}
		};
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		NavCommon.SpeedStep[] deceleratorSpeedSteps = new NavCommon.SpeedStep[] {
				new NavCommon.SpeedStep{distance = 0.5f, speed = 0.5f},
				new NavCommon.SpeedStep{distance = 1f, speed = 1f},
				new NavCommon.SpeedStep{distance = 1f, speed = 1f},
				new NavCommon.SpeedStep{distance = 2f, speed = 2f}
		};
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		NavCommon.SpeedStep[] angularSpeedSteps = new NavCommon.SpeedStep[] {
				new NavCommon.SpeedStep{distance = 5f, speed = 0.5f},
				new NavCommon.SpeedStep{distance = 10f, speed = 1f},
				new NavCommon.SpeedStep{distance = 15f, speed = 1f},
				new NavCommon.SpeedStep{distance = 20f, speed = 2f}
		};
		/// <summary>
		/// Hysteresis: the actor starts moving forward when the heading error is under 30 degrees
		/// and stops only once the error exceeds 40.
		/// </summary>
		float startMovingForwardAngle = 30f;
		float stopMovingForwardAngle = 40f;

		// Parameters
		float turnSpeed = 1000f;
		float turnAcceleration = 100f;
		float slowSpeed = 2f;
		float medSpeed = 4f;
		float fastSpeed = 3f;
		float fastSpin = 90f;
		float slowSpin = 40f;
		float maxAccel = 3f; // (distance / sec) / sec
		float runThreshTime = 1f;

		bool movingForward;
		float currentRotationVelocity;
		float prevSpeed;
		float runTimer;

		/// <summary>
		/// Frames to wait before moving again after losing control or finishing; it is updated at
		/// the end of Update.
		/// </summary>
		int delaySwitch;

		public NavCommon navInfo { get; private set; }


		public AnimatorContext GetAnimatorContext () {
			return animatorContext;
		}

		public ActorMovement.Context GetMovementContext () {
			return null;
		}

		public void MergeAnimatorContext (AnimatorContext context) {
			animatorContext.Merge (context);
		}

		public void MergeMovementContext (ActorMovement.Context context) {

		}

		public void MergeNavCommon (NavCommon navCommon) {
			navInfo.Merge (navCommon);
		}

		public float speedLimit { get; set; }

		/// <summary>
		/// Moves the jog-to-run breakpoints so that speed 1 holds up to minDistance and reaches 2
		/// at minDistance + 1. minDistance is raised to at least 2, which is the second breakpoint
		/// plus 1. For example, 5 keeps a jog until 5 units remain and runs from 6. The table is
		/// changed in place for this instance.
		/// </summary>
		public void SetRunDistance (float minDistance) {
			// Leave a little bit of buffer to prevent interference
			// Assume we will always jog (as long as speedLimit == 0), and transition to running after minDistance
			if (minDistance < acceleratorSpeedSteps [1].distance + 1) {
				minDistance = acceleratorSpeedSteps [1].distance + 1;
			}

			acceleratorSpeedSteps [2].distance = minDistance;
			acceleratorSpeedSteps [3].distance = minDistance + 1;
		}

		void Start () {
			navInfo = new NavCommon (transform);
			crossbar = GetComponent<ActorControllerCrossbar> ();
			ActorMovement.Context ignored;
			crossbar.RegisterController (this, out ignored, out animatorContext);
			animatorContext.angularSpeedDampTime = 0.3f;
			ignored.animationMovementEnabled = false;
		}

		/// <summary>
		/// Piecewise mapping from animator speed to ground speed: 2 per unit up to 1, then 4 per
		/// unit up to 2, then 3 per unit beyond that. For example, 1.5 gives 2 + 0.5 * 4 = 4.
		/// </summary>
		float animSpeedToGroundSpeed (float animSpeed) {
			float speed = 0;
			if (animSpeed <= 1.0f) {
				speed = animSpeed * slowSpeed;
			}
			else if (animSpeed <= 2) {
				speed = ((animSpeed - 1) * medSpeed) + slowSpeed;
			}
			// Assume spin3 will only be assigned > 2
			else {
				speed = ((animSpeed - 2) * fastSpeed) + slowSpeed + medSpeed;
			}
			return speed;
		}

		/// <summary>
		/// The magnitude is capped at slowSpin first, so the result is spin / 40, in the range
		/// 0..1; for example, 20 degrees per second gives 0.5.
		/// </summary>
		float groundSpinToAnim (float spin) {
			spin = Mathf.Abs (spin);
			if (spin > slowSpin)
				spin = slowSpin;
			if (spin > fastSpin) {
				return 2f;
			}
			if (spin > slowSpin) {
				return 1f + (spin - slowSpin) / (fastSpin - slowSpin);
			}
			return 1f * spin / slowSpin;
		}

		void Update () {
			if (!navInfo.complete && crossbar.IsController (this) && delaySwitch == 0) {
				navInfo.DrawDebug ();

				// drive actor to target, Path from MOTION
				navInfo.RecalculatePath ();

				// Get/Set the speed, smoothly start running,
				if (prevSpeed < 0.75) {
					// runTimer counts how long the actor has held at least 0.75 speed; any slower
					// frame resets it.
					runTimer = 0;
				}
				else {
					runTimer += Time.deltaTime;
				}
				float accelSpeed = navInfo.GetSpeed (acceleratorSpeedSteps);
				float animSpeed = 0;
				// A run speed (above 1) is capped at a jog until runTimer reaches runThreshTime. A
				// prevSpeed higher than the accelerator value is kept, so the table does not slow
				// the actor partway along the path.
				if (accelSpeed > 1 && runTimer < runThreshTime) {
					animSpeed = 1;
				}
				else if (prevSpeed > accelSpeed) {
					animSpeed = prevSpeed;
				}
				else {
					animSpeed = accelSpeed;
				}
				// The decelerator table falls off within 2 units of the end and caps the speed
				// there.
				float decelSpeed = navInfo.GetSpeed (deceleratorSpeedSteps);
				if (decelSpeed < animSpeed) {
					animSpeed = decelSpeed;
				}
				if (speedLimit > 0 && animSpeed > speedLimit) {
					animSpeed = speedLimit;
				}
				// Only increases are eased: each frame closes Time.deltaTime * maxAccel of the
				// gap. At 0.02 s that is 0.06, so a step from 1 toward 2 becomes 1.06. Decreases
				// apply at once.
				if (animSpeed > prevSpeed) {
					animSpeed = Mathf.Lerp (prevSpeed, animSpeed, Time.deltaTime * maxAccel);
				}
				prevSpeed = animSpeed;

				// Scales speed by the cosine of the angle between facing and the steering
				// direction, for example 0.87 at 30 degrees; prevSpeed keeps the unscaled value.
				animSpeed = Vector3.Dot ((transform.forward * animSpeed), navInfo.direction);
				Vector3 groundSpeed = (transform.forward * animSpeedToGroundSpeed (animSpeed));

				// Determine the speed for the animator to move.
				float angle = navInfo.angle;
				if ((!movingForward && Mathf.Abs (angle) < startMovingForwardAngle)
					|| (movingForward && Mathf.Abs (angle) < stopMovingForwardAngle)) {
					animatorContext.moveY = animSpeed;
					movingForward = true;
				}
				else {
					animatorContext.moveY = 0;
					groundSpeed = Vector3.zero;
					movingForward = false;
				}

				// [Spin] Determine the speed for the animator to turn.
				float angSpeed = navInfo.GetTurnSpeed (angularSpeedSteps);
				// turnTime is the time needed to sweep the remaining angle from rest at
				// turnAcceleration. The cap turnAcceleration * turnTime, which equals sqrt(2 * a *
				// angle), is the speed reachable over that sweep; 50 degrees gives 1 s and 100
				// degrees per second. The target velocity is the table value times turnSpeed,
				// approached by at most accel per frame.
				float turnTime = Mathf.Sqrt (Mathf.Abs (angle) * 2 / turnAcceleration);
				float maxTurnVelocityChange = turnAcceleration * turnTime;
				float maxTurnVelocity = angSpeed * turnSpeed;
				float turnVelocity = Mathf.Abs (currentRotationVelocity);
				float accel = turnAcceleration * Time.deltaTime;
				float diff = turnVelocity - maxTurnVelocity;
				if (Mathf.Abs (diff) < accel) {
					turnVelocity = maxTurnVelocity;
				}
				else if (turnVelocity > maxTurnVelocity) {
					turnVelocity -= accel;
				}
				else {
					turnVelocity += accel;
				}
				if (turnVelocity > maxTurnVelocityChange) {
					turnVelocity = maxTurnVelocityChange;
				}
				if (angle < 0) {
					currentRotationVelocity = -turnVelocity;
				}
				else {
					currentRotationVelocity = turnVelocity;
				}

				crossbar.MoveAlongGround (this, groundSpeed);
				// If one fixed step or one frame step would pass the remaining angle, the actor
				// faces the steering direction directly, flattened against gravity, and the
				// velocity is cleared instead of rotating.
				if (Mathf.Abs (currentRotationVelocity * Time.fixedDeltaTime) > Mathf.Abs (angle) || Mathf.Abs (currentRotationVelocity * Time.deltaTime) > Mathf.Abs (angle)) {
					Quaternion finalOrientation = Quaternion.LookRotation (Vector3.ProjectOnPlane (navInfo.direction, -Physics.gravity), -Physics.gravity);
					crossbar.SetRotation (this, finalOrientation);
					currentRotationVelocity = 0;
				}
				else {
					// The velocity is held in degrees per second and converted to radians here.
					crossbar.RotateRight (this, currentRotationVelocity * Mathf.Deg2Rad);
				}

				// [Spin] Blend-Aniamtion goes here.
				float animRot = groundSpinToAnim (currentRotationVelocity);
				if (angle < 0) {
					animRot = -animRot;
				}
				animatorContext.spin = animRot;
			}
			else {
				animatorContext.moveY = 0;
				animatorContext.moveX = 0;
				animatorContext.spin = 0;

				currentRotationVelocity = 0;
				movingForward = false;

				crossbar.MoveAlongGround (this, Vector3.zero);
				crossbar.RotateRight (this, 0);
			}


			// delaySwitch is reset to 1 whenever motion is inactive and decremented on the first
			// active frame. So after a takeover or a newly queued target, the movement branch
			// starts one frame later.
			if (!navInfo.complete && crossbar.IsController (this)) {
				if (delaySwitch > 0) {
					delaySwitch--;
				}
			}
			else {
				delaySwitch = 1;
			}
		}

		void OnDrawGizmosSelected () {
			if (navInfo != null) {
				navInfo.OnDrawGizmosSelected ();
			}
		}
	}
}
