/*
 * Tracks one navigation request for a given Transform. NavigateTo only queues a target. The first
 * read in a frame of dest, steeringPoint, distance, direction, complete or angle then turns that
 * queued target into a NavMesh path through UpdateInfo and RecalculatePath. Later reads in the
 * same frame reuse the cached corner index and steering point, and later frames only advance past
 * corners already reached. Controllers turn the remaining distance or the signed heading angle
 * into animator speeds with GetSpeed over a sorted SpeedStep table. The Transform passed to the
 * constructor supplies the position, up and forward for every measurement.
 */
using UnityEngine;
using UnityEngine.AI;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller {
	public class NavCommon {
		// Step is implemented like a step-function, the animator will attempt to reach speed for the given distance
		public struct SpeedStep {
			public float distance;
			public float speed;
		}

		NavMeshPath _path;
		/// <summary>
		/// Created lazily, so a path object exists for any read even before RecalculatePath has
		/// run.
		/// </summary>
		NavMeshPath path {
			get {
				if (_path == null) {
					_path = new NavMeshPath ();
				}
				return _path;
			}
		}

		/// <summary>
		/// Set when the last path query returned no corners; steering then heads straight at _dest.
		/// </summary>
		bool useDestPointInsteadOfPath = false;
		/// <summary>
		/// Frame of the last RecalculatePath, so a second call in the same frame does nothing.
		/// </summary>
		int pathFrame;

		Vector3 _dest;
		Vector3 _steeringPoint;

		public float closeEnoughToEnd = 0.2f;
		public float closeEnoughToMidPoint = 0.5f; // This should probably not be changed without some work

		public bool useRotation { get; private set; }

		public Quaternion rotation { get; private set; }

		public Vector3 RawDest { get; private set; }

		public Vector3 GroundedRawDest { get; private set; }

		public Vector3 dest {
			get {
				UpdateInfo ();
				return _dest;
			}
		}

		public Vector3 steeringPoint {
			get {
				UpdateInfo ();
				return _steeringPoint;
			}
		}

		public float distance {
			get {
				UpdateInfo ();
				return GetRemainingDistance ();
			}
		}

		public Vector3 direction {
			get {
				UpdateInfo ();
				return GetDirection ();
			}
		}

		public bool complete {
			get {
				UpdateInfo ();
				// Measured in the plane perpendicular to transform.up, so the height difference to
				// the target is ignored. A queued NavigateTo keeps this false, because _dest still
				// holds the previous target.
				bool flat = Vector3.ProjectOnPlane (transform.position - _dest, transform.up).magnitude <= closeEnoughToEnd;
				return flat && !pending;
			}
		}

		public float angle {
			get {
				UpdateInfo ();
				return GetAngle ();
			}
		}

		int indexFrame;
		/// <summary>
		/// Index of the next path corner not yet reached; it equals corners.Length once every
		/// corner has been passed.
		/// </summary>
		int index;
		Transform transform;
		/// <summary>
		/// True from a NavigateTo call until the RecalculatePath that consumes the request.
		/// </summary>
		bool pending;
		Vector3 pendingPosition;
		Quaternion pendingRotation;
		bool pendingUseRotation;

		public NavCommon (Transform _transform) {
			transform = _transform;
		}

		/// <summary>
		/// Runs at most once per frame because of the indexFrame guard, so every property read in
		/// that frame sees the same state. A NavigateTo made after the first read in a frame is
		/// therefore picked up only on the next frame.
		/// </summary>
		void UpdateInfo () {
			if (indexFrame == Time.frameCount) {
				return;
			}

			indexFrame = Time.frameCount;
			if (pending) {
				RecalculatePath ();
			}
			else {
				FindIndex ();
				GetSteeringPoint ();
			}
		}

		void ChooseNextLocation () {
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				NavigateTo (hit.point);
			}
		}

		public void NavigateTo (Vector3 position) {
			pending = true;
			pendingPosition = position;
			pendingUseRotation = false;
		}

		public void NavigateTo (Vector3 position, Quaternion _rotation) {
			pending = true;
			pendingPosition = position;
			pendingRotation = _rotation;
			pendingUseRotation = true;
		}

		// NOTE: this could be improved using gravity as a normal on the navmesh
		void GetNavDestination (Vector3 position) {
			RawDest = position;

			RaycastHit hit;
			// The ray starts one unit above the target, against gravity, and casts along gravity
			// for 2 units, so it finds ground up to one unit below the target.
			Ray ray = new Ray (position - Physics.gravity.normalized, Physics.gravity);
			if (Physics.Raycast (ray, out hit, 2.0f)) {
				GroundedRawDest = hit.point;
			}
			else {
				GroundedRawDest = position;
			}

			NavMeshHit navHit;
			// Snaps the navigation target to the nearest NavMesh point within 2 units; if none is
			// found, the raw position is kept.
			if (NavMesh.SamplePosition (position, out navHit, 2.0f, NavMesh.AllAreas)) {
				_dest = navHit.position;
			}
			else {
				_dest = position;
			}
			useRotation = false;
		}

		void GetNavDestination (Vector3 position, Quaternion _rotation) {
			GetNavDestination (position);

			useRotation = true;
			rotation = _rotation;
		}

		void UpdateDestination () {
			if (pending) {
				if (pendingUseRotation) {
					GetNavDestination (pendingPosition, pendingRotation);
				}
				else {
					GetNavDestination (pendingPosition);
				}
				pending = false;
			}
		}

		public void RecalculatePath () {
			// Only recalculate once per frame
			if (Time.frameCount == pathFrame) {
				return;
			}
			pathFrame = Time.frameCount;

			// Consumes any queued target first, so the path is computed to the latest destination.
			UpdateDestination ();

			// Calculate the path to the destination
			NavMesh.CalculatePath (transform.position, _dest, NavMesh.AllAreas, path);

			// An empty corner list means the query produced no path, so the agent steers directly
			// at _dest instead.
			if (path.corners.Length >= 1) {
				useDestPointInsteadOfPath = false;
			}
			else {
				useDestPointInsteadOfPath = true;
			}

			// Restarts at the first corner, which FindIndex then skips if the transform is already
			// within closeEnoughToMidPoint of it.
			index = 0;
			FindIndex ();
			GetSteeringPoint ();
		}


		/// <summary>
		/// Adds the distance to the current corner and the lengths of all later segments. For
		/// example, standing 1 from corner 1, with segments 1-2 and 2-3 of lengths 3 and 4, gives
		/// 8. With no usable path the result is the straight distance to _dest.
		/// </summary>
		public float GetRemainingDistance () {
			float distance = 0.0f;

			if (useDestPointInsteadOfPath || path.corners == null || path.corners.Length == 0) {
				distance = Vector3.Distance (transform.position, _dest);
			}
			else if (index >= path.corners.Length) {
				distance = Vector3.Distance (transform.position, _dest);
			}
			else {
				distance += Vector3.Distance (transform.position, path.corners [index]);
				for (int i = index; i < path.corners.Length - 1; i++) {
					distance += Vector3.Distance (path.corners [i], path.corners [i + 1]);
				}
			}
			return distance;
		}

		// See if the transform has reached a corner, and advance the destination if it has.
		public void FindIndex () {
			if (useDestPointInsteadOfPath) {
				index = 0;
			}
			else {
				// Can skip several corners in one call when they lie close together; each corner
				// is tested in the plane perpendicular to transform.up.
				while (index < path.corners.Length
					   && Vector3.ProjectOnPlane (transform.position - path.corners [index], transform.up).magnitude <= closeEnoughToMidPoint) {
					index++;
				}
			}
		}

		public void GetSteeringPoint () {
			if (useDestPointInsteadOfPath) {
				_steeringPoint = _dest;
			}
			else if (index >= path.corners.Length) {
				_steeringPoint = _dest;
			}
			else {
				_steeringPoint = path.corners [index];
			}
		}

		public Vector3 GetDirection () {
			Vector3 dir = _steeringPoint - transform.position;
			dir.Normalize ();

			return dir;
		}

		/// <summary>
		/// Signed heading error in degrees, from -180 to 180. It is positive when the steering
		/// point lies to the right of forward, because the cross product then points along
		/// transform.up.
		/// </summary>
		float GetAngle () {
			Vector3 dir = direction;
			Vector3 planarDir = Vector3.ProjectOnPlane (dir, transform.up);

			float angle = Vector3.Angle (transform.forward, planarDir);
			float perp = Vector3.Dot (Vector3.Cross (transform.forward, planarDir), transform.up);
			if (perp < 0) {
				angle = -angle;
			}

			return angle;
		}

		public float GetSpeed (SpeedStep[] speedSteps) {
			return GetSpeed (speedSteps, distance);
		}

		public float GetTurnSpeed (SpeedStep[] speedSteps) {
			return GetSpeed (speedSteps, Mathf.Abs (angle));
		}

		/// <summary>
		/// Interpolates linearly in a table sorted by ascending distance and clamps to the end
		/// values outside it; the table must not be empty. With steps 0.5:0.5, 1:1, 2:1 and 6:2,
		/// dist 4 stops the loop at index 3, so t = (4 - 2) / 4 = 0.5 and the speed is 1.5. Dist
		/// 0.3 gives 0.5 and dist 10 gives 2.
		/// </summary>
		public float GetSpeed (SpeedStep[] speedSteps, float dist) {
			int index = 0;
			float speed = 0;
			for (; index < speedSteps.Length; index++) {
				if (dist <= speedSteps [index].distance) {
					break;
				}
			}

			if (index == 0) {
				speed = speedSteps [0].speed;
			}
			else if (index >= speedSteps.Length) {
				speed = speedSteps [speedSteps.Length - 1].speed;
			}
			else {
				SpeedStep a = speedSteps [index - 1];
				SpeedStep b = speedSteps [index];

				float t = (dist - a.distance) / (b.distance - a.distance);
				speed = (t * b.speed) + ((1 - t) * a.speed);
			}
			return speed;
		}

		/// <summary>
		/// Maps t in 0..1 to a point by arc length along the corners. For corners spaced 4 and then
		/// 6 apart on a line, t = 0.5 gives a target length of 5, which lands 1 unit into the
		/// second segment. Without corners it blends straight from the transform to dest.
		/// </summary>
		public Vector3 GetPositionOnPath (float t) {
			if (path.corners == null || path.corners.Length == 0) {
				if (t > 1) {
					return dest;
				}
				else if (t < 0) {
					return transform.position;
				}
				else {
					return (t * dest) + ((1 - t) * transform.position);
				}
			}
			else if (path.corners.Length == 1 || t <= 0) {
				return path.corners [0];
			}
			else if (t >= 1) {
				return path.corners [path.corners.Length - 1];
			}
			else {
				float pathLength = 0;
				for (int idx = 0; idx < path.corners.Length - 1; idx++) {
					pathLength += Vector3.Distance (path.corners [idx], path.corners [idx + 1]);
				}
				float targetLength = pathLength * t;

				pathLength = 0;
				for (int i = 0; i < path.corners.Length - 1; i++) {
					float dist = Vector3.Distance (path.corners [i], path.corners [i + 1]);
					if (pathLength + dist > targetLength) {
						float lerp = (targetLength - pathLength) / dist;
						Vector3 result = (path.corners [i] * (1 - lerp)) + (path.corners [i + 1] * lerp);
						return result;
					}
					pathLength += dist;
				}

				return Vector3.zero;
			}
		}

		// We need this function because these aren't monobehaviors so they can't have OnDrawGizmosSelected
		public void OnDrawGizmosSelected () {
			if (path != null && path.corners != null) {
				Gizmos.color = Color.black;
				for (int i = 0; i < path.corners.Length - 1; i++) {
					Gizmos.DrawLine (path.corners [i], path.corners [i + 1]);
				}
			}
		}

		public void DrawDebug () {
			if (path != null && path.corners != null) {
				for (int i = 0; i < path.corners.Length - 1; i++) {
					Debug.DrawLine (path.corners [i], path.corners [i + 1], Color.black);
				}
			}
		}

		/// <summary>
		/// Copies the properties, then the fields, of other onto this instance through AdvUtils.
		/// </summary>
		public void Merge (NavCommon other) {
			AdvUtils.CopyPropertiesTo (other, this);
			AdvUtils.CopyFieldsTo (other, this);
		}
	}
}
