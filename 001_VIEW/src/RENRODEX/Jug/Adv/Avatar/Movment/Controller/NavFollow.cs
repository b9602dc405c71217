using UnityEngine;
using UnityEngine.AI;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
	/// <summary>
	/// Trails a moving actor, staying beside and ahead of it rather than on top of it.
	/// </summary>
	public class NavFollow : MonoBehaviour, INav, IActorBehavior {
		ActorControllerCrossbar crossbar;
		float speedLimit;
		AnimatorContext animatorContext = new AnimatorContext ();
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		NavCommon.SpeedStep[] animatorSpeedSteps = new NavCommon.SpeedStep[] {
				new NavCommon.SpeedStep{distance = 0.5f, speed = 0.5f},
				new NavCommon.SpeedStep{distance = 1f, speed = 1f},
				new NavCommon.SpeedStep{distance = 2f, speed = 1f},
				new NavCommon.SpeedStep{distance = 6f, speed = 2.0f}
		};
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		NavCommon.SpeedStep[] angularSpeedSteps = new NavCommon.SpeedStep[] {
				new NavCommon.SpeedStep{distance = 5f, speed = 0.5f},
				new NavCommon.SpeedStep{distance = 10f, speed = 1f},
				new NavCommon.SpeedStep{distance = 15f, speed = 1f},
				new NavCommon.SpeedStep{distance = 20f, speed = 2f}
		};
		float moveForwardAngle = 30;

		// Movement parameters
		float minAngle = 3f; // In case we are close to a path, or can't control the agent well

		//  Follow target parameters
		ActorVO targetActor;
		GameObject targetGameObject;
		Rigidbody targetRigidbody;
		Vector3 offset = new Vector3 (1f, 0, 0);
		// offset for right it's more friend-ful for not blocking player's way.
		// speed maps between these anim speed conversions
		float slowSpeed = 2f;
		float medSpeed = 5f;
		float fastSpeed = 4f;

		// If they haven't moved recently, assume they are stationary. Otherwise keep a fixed distance away
		float walkingMovingTargetDistance = 2.1f;
		float runningMovingTargetDistance = 5.5f; // NOTE: this distance needs to be larger than the maximum transition distance, and running
												  // distance needs to follow with running distance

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

		void Start () {
			navInfo = new NavCommon (transform);
			crossbar = GetComponent<ActorControllerCrossbar> ();
			ActorMovement.Context ignored;
			crossbar.RegisterController (this, out ignored, out animatorContext);

			// We only need to get close enough to our target, because they are also moving.
			navInfo.closeEnoughToEnd = 0.8f; // goal is much further than it actually seems

			// Motion comes from MoveAlongGround instead of root motion.
			ignored.animationMovementEnabled = false;
		}

		/// <summary>
		/// Piecewise mapping with slowSpeed 2, medSpeed 5 and fastSpeed 4. Anim 1.5 gives 0.5*5 + 2
		/// = 4.5, and anim 2.5 gives 0.5*4 + 7 = 9.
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

		float animSpinToGroundSpin (float spin) {
			return spin;
		}

		void Update () {
			// Does nothing until Follow has given a target with a Rigidbody.
			if (targetRigidbody != null && crossbar.IsController (this)) {

				// Picks up a new GameObject if the followed actor has switched to one.
				if (targetGameObject != targetActor.gameObject) {
					targetGameObject = targetActor.gameObject;
					targetRigidbody = targetGameObject.GetComponent<Rigidbody> ();
				}

				Vector3 targetLoc = GetTargetLocation ();
				// A new request every frame, so the path is rebuilt every frame while following.
				navInfo.NavigateTo (targetLoc);

				navInfo.DrawDebug ();

				// Immediately begin moving and navigating to the target.
				if (!navInfo.complete) {
					// Determine the speed for the animator to move.
					float animSpeed = navInfo.GetSpeed (animatorSpeedSteps);
					if (speedLimit > 0 && animSpeed > speedLimit) {
						animSpeed = speedLimit;
					}
					//At the same time, we change the direction in accordance with the direction of the target.
					animSpeed = Vector3.Dot ((transform.forward * animSpeed), navInfo.direction);
					Vector3 groundSpeed = (transform.forward * animSpeedToGroundSpeed (animSpeed));

					// Dont overturn the animation
					float angle = navInfo.angle;
					// Only walks forward when the target is within 30 degrees. Otherwise it turns
					// on the spot in the animation.
					if (Mathf.Abs (angle) < moveForwardAngle) {
						animatorContext.moveY = animSpeed;
					}
					else {
						animatorContext.moveY = 0;
						groundSpeed = Vector3.zero;
					}

					// Determine the speed for the animator to turn.
					float angSpeed = navInfo.GetTurnSpeed (angularSpeedSteps);
					if (angle < 0) {
						angSpeed = -angSpeed;
					}
					animatorContext.spin = angSpeed;

					crossbar.MoveAlongGround (this, groundSpeed);
					crossbar.RotateRight (this, angSpeed);

					// Within 3 degrees, it snaps to face the steering direction instead of
					// spinning, to avoid jitter.
					if (Mathf.Abs (angle) < minAngle) {
						Vector3 direction = Vector3.ProjectOnPlane (navInfo.direction, -Physics.gravity);
						crossbar.SetRotation (this, Quaternion.LookRotation (direction, -Physics.gravity));
						animatorContext.spin = 0;
					}
				}
				else {
					animatorContext.moveY = 0;
					animatorContext.moveX = 0;
					animatorContext.spin = 0;
					crossbar.MoveAlongGround (this, Vector3.zero);
					crossbar.RotateRight (this, 0);
				}
			}
			else {
				animatorContext.moveY = 0;
				animatorContext.moveX = 0;
				animatorContext.spin = 0;
				crossbar.MoveAlongGround (this, Vector3.zero);
				crossbar.RotateRight (this, 0);
			}
		}

		Vector3 GetTargetLocation () {
			Vector3 target = transform.position;

			// Project the target based on velocity
			if (targetRigidbody.velocity.sqrMagnitude > 0.01) {
				float moveAlong = Vector3.Dot (targetRigidbody.velocity, targetRigidbody.transform.forward);
				// A lead point is used only when the target moves forward. Backing up or strafing
				// means going to its position.
				if (moveAlong > 0) {
					float trailingDistance = walkingMovingTargetDistance;
					// Faster than medSpeed (5) counts as running, so the follower stays 5.5 m
					// ahead instead of 2.1 m.
					if (targetRigidbody.velocity.magnitude > medSpeed) {
						trailingDistance = runningMovingTargetDistance;
					}

					Vector3 dir = Vector3.ProjectOnPlane (targetRigidbody.velocity, Physics.gravity).normalized;
					// The lead point is offset.x to the target's right plus trailingDistance along
					// its flattened velocity.
					target = targetRigidbody.position + (targetRigidbody.transform.right * offset.x) + (dir * trailingDistance);
				}
				else {
					target = targetRigidbody.position;
				}

				// Make sure we aren't moving to a point that is off the navmesh.
				NavMeshHit hit;
				// Snaps the lead point onto the navmesh within 1.5 m.
				bool hitNavMesh = NavMesh.SamplePosition (target, out hit, 1.5f, NavMesh.AllAreas);
				if (hitNavMesh) {
					target = hit.position;
				}
				else {
					// Our projection takes us off the navmesh, so just go to their raw location
					target = targetRigidbody.position;
				}
			}
			else {
				// Just move to a legitimate location in the direction of offset.
				target = targetRigidbody.position + (targetRigidbody.transform.right * offset.x);
			}


			return target;
		}

		void OnDrawGizmosSelected () {
			if (navInfo != null) {
				navInfo.OnDrawGizmosSelected ();
			}
		}

		// Mover Interface

		public void Follow (ActorVO target) {
			targetActor = target;
			if (targetActor != null) {
				targetGameObject = targetActor.gameObject;
				targetRigidbody = targetGameObject.GetComponent<Rigidbody> ();
			}
			else {
				targetGameObject = null;
				targetRigidbody = null;
			}
		}
	}
}
