/*
 * Moves an actor into an exact final pose by warping it every frame instead of walking. Engage
 * records the starting pose and lets navInfo consume its queued target; the target rotation comes
 * from a NavigateTo call that includes a rotation. It then sets the duration to the rotation angle
 * divided by 180, clamped to 0..1 s. Update blends position toward GroundedRawDest and rotation
 * toward the target rotation along a sigmoid. When the timer runs out, Update warps to the exact
 * pose and sets complete, and Warp cancels the blend and jumps straight to a Transform.
 */
using UnityEngine;
using UnityEngine.AI;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
	public class NavMoveToFinalPosition : MonoBehaviour, INav, IActorBehavior {
		ActorControllerCrossbar crossbar;
		AnimatorContext animatorContext = new AnimatorContext ();
		Context moverContext = new Context ();

		public NavCommon navInfo { get; private set; }

		float _timeToTarget;
		float maxTimeToTarget = 1;
		/// <summary>
		/// The setter clamps to 0..maxTimeToTarget, so a 90 degree turn takes 0.5 s and any turn
		/// from 180 degrees up takes 1 s.
		/// </summary>
		float timeToTarget {
			get {
				return _timeToTarget;
			}
			set {
				if (value < 0) {
					_timeToTarget = 0;
				}
				else if (value > maxTimeToTarget) {
					_timeToTarget = maxTimeToTarget;
				}
				else {
					_timeToTarget = value;
				}
			}
		}
		bool engage;
		float timer;
		Quaternion initialRotation;
		Vector3 initialPosition;
		float minAngle = 10f;
		float slowTurnAngle = 20f;

		public bool complete { get; private set; }


		public AnimatorContext GetAnimatorContext () {
			return animatorContext;
		}

		public ActorMovement.Context GetMovementContext () {
			return moverContext;
		}

		public void MergeAnimatorContext (AnimatorContext context) {
			animatorContext.Merge (context);
		}

		public void MergeMovementContext (ActorMovement.Context context) {
			moverContext.Merge (context);
		}

		public void MergeNavCommon (NavCommon navCommon) {
			navInfo.Merge (navCommon);
		}

		void Start () {
			navInfo = new NavCommon (transform);
			crossbar = GetComponent<ActorControllerCrossbar> ();
			crossbar.RegisterController (this, out moverContext, out animatorContext);
			moverContext.animationMovementEnabled = false;
			// The movement context has animation movement and gravity turned off, because this
			// controller places the actor with Warp.
			moverContext.useGravity = false;
			animatorContext.angularSpeedDampTime = 0.1f;

			timeToTarget = maxTimeToTarget;
		}

		/// <summary>
		/// Both forward directions are flattened onto the ground plane. The sign comes from whether
		/// the wanted forward lies clockwise of the current forward about -gravity.
		/// </summary>
		float AnimSpin () {
			Quaternion wantedOrientation = navInfo.rotation;
			Vector3 wantedForward = wantedOrientation * Vector3.forward;
			Vector3 wantedPlanarForward = Vector3.ProjectOnPlane (wantedForward, Physics.gravity);
			Vector3 planarForward = Vector3.ProjectOnPlane (transform.forward, Physics.gravity);
			float angle = Vector3.Angle (planarForward, wantedPlanarForward);
			float perp = Vector3.Dot (Vector3.Cross (planarForward, wantedPlanarForward), -Physics.gravity);

			float spin = 0;
			if (Mathf.Abs (angle) > slowTurnAngle)
				spin = 2;
			if (Mathf.Abs (angle) > minAngle)
				spin = 1;
			if (perp < 0)
				spin = -spin;

			return spin;
		}

		void Update () {

			if (navInfo != null && crossbar.IsController (this)) {
				navInfo.DrawDebug ();
			}

			if (engage) {
				// timer is DT
				if (timer > 0) {
					float t = (1.0f - (timer / timeToTarget));
					const float sigmoidMultiplier = 12.0f;
					// The sigmoid 1 / (1 + e^(-12(t - 0.5))) gives about 0.0025 at t = 0, 0.5 at
					// the midpoint and 0.9975 at t = 1; the final warp covers the rest.
					float lerp = 1.0f / (1.0f + Mathf.Exp (-(t - 0.5f) * sigmoidMultiplier));

					Vector3 targetPos = Vector3.Lerp (initialPosition, navInfo.GroundedRawDest, lerp);
					crossbar.Warp (this, targetPos, Quaternion.Slerp (initialRotation, navInfo.rotation, lerp));
					animatorContext.spin = AnimSpin ();
				}
				else {
					// Also reached on the first frame when the turn angle is 0, because the timer
					// then starts at 0.
					engage = false;
					complete = true;
					animatorContext.spin = 0;
					crossbar.MoveAlongGround (this, Vector3.zero);
					crossbar.Warp (this, navInfo.GroundedRawDest, navInfo.rotation);
				}

				// Decremented after it is used, so the first engaged frame uses t = 0.
				timer -= Time.deltaTime;
			}
			else {
				animatorContext.spin = 0;
				crossbar.MoveAlongGround (this, Vector3.zero);
			}
		}

		public void Engage () {
			engage = true;
			complete = false;
			initialRotation = transform.rotation;
			initialPosition = transform.position;

			navInfo.RecalculatePath ();
			float angle = Quaternion.Angle (initialRotation, navInfo.rotation);
			timeToTarget = angle / 180.0f;
			timer = timeToTarget;
		}

		public void Warp (Transform destination) {
			engage = false;
			crossbar.Warp (this, destination.position, destination.rotation);
		}

		void OnDrawGizmosSelected () {
			if (navInfo != null) {
				navInfo.OnDrawGizmosSelected ();
			}
		}
	}
}
