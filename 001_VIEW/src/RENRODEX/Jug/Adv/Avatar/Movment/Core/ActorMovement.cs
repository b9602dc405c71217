/*
 * Moves an actor's rigidbody once per physics step by merging requested motion, gravity,
 * moving-platform motion, animator root motion and step climbing into one velocity. Callers queue
 * intent between steps through the public Move, Rotate, Warp and SetRotation methods, and
 * FixedUpdate consumes it. Unity's collision callbacks run after each physics step and refill
 * ground and collisions, which the next FixedUpdate reads and then clears. FixedUpdate resets
 * nextVelocity and both overrides after every step, while nextAngularVelocity and
 * nextSurfaceVelocity persist until replaced or Reset. Context holds the tunable settings, and
 * LateUpdate and SetContext push some of them onto the rigidbody and NavMeshObstacle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core
{
	public class ActorMovement : MonoBehaviour
	{		
		/// <summary>
		/// Active settings; SetContext replaces the whole object, compared by reference.
		/// </summary>
		Context context = new Context();

		/// <summary>
		/// Collider currently accepted as ground by ChooseGround; null means airborne. It is
		/// cleared at the end of every FixedUpdate and re-chosen by the collision callbacks.
		/// </summary>
		Collider ground = null;
		public bool grounded {
			get {
				return ground != null; 
			}
		}				
		/// <summary>
		/// Contact, angle from up and lowness of the chosen ground. These are not cleared with
		/// ground, so they keep the last ground's values.
		/// </summary>
		ContactPoint bestGround;
		float bestGroundAngle;
		float bestGroungLowness;

		Collider c;
		Rigidbody r;				

		Vector3 prevVelocity;
		Vector3 prevAngularVelocity;

		Vector3 nextSurfaceVelocity;
		Vector3 nextVelocity;
		Vector3 nextAngularVelocity;

		/// <summary>
		/// Set by Warp or SetRotation and honoured for a single FixedUpdate only.
		/// </summary>
		bool usePositionOverride;
		Vector3 nextPosition;
		
		bool useRotationOverride;
		Quaternion nextRotation;

		/// <summary>
		/// Contacts from OnCollisionStay only, read by the step-height and obstacle checks, and
		/// cleared every step.
		/// </summary>
		List<Collision> collisions = new List<Collision>();

		/// <summary>
		/// Ceiling on the rigidbody's speed against gravity, carried between steps so upward speed
		/// can only fall unless a new request raises it.
		/// </summary>
		float againstGravityLimit;

		private Animator animator;

		
		void Start(){		
			c = GetComponent<Collider>();
			r = GetComponent<Rigidbody>();
			animator = GetComponentInChildren<Animator>();
			// Built-in gravity is switched off because FixedUpdate adds its own gravity through
			// Gravity().
			if(r.useGravity){
				r.useGravity = false;
			}
		}

		void Update(){

		}

		/// <summary>
		/// Reapplies kinematic, collision and obstacle flags every frame, so direct edits to those
		/// components are overwritten.
		/// </summary>
		void LateUpdate(){
			SetupContextVariables();
		}

		void FixedUpdate() {		
			if(r == null ){ return; }

			// Early exit
			if(context.disableMovement){
				r.velocity = Vector3.zero;
				r.angularVelocity = Vector3.zero;
			} // Move the actor
			else {		
				Vector3 velocity = Vector3.zero;

				// Remember last velocity into gravity to make sure we don't allow slowing (should have gravity preventions but animations make this necessary)				
				if(context.useGravity && Physics.gravity != Vector3.zero) {					
					// Get gravity velocity
					velocity = Vector3.Project(r.velocity,Physics.gravity); // Used to calculate limit
					
					// Check to see if we're against gravity
					bool towardsGravity = Vector3.Dot(velocity,Physics.gravity) > 0f;
					// Moving against gravity, for example upward at 3 with a limit of 2, clips the
					// speed to 2. Moving up at 1.5 is accepted and lowers the limit to 1.5, so
					// upward drift decays.
					if(!towardsGravity){								
						float againstGravityVelocity = velocity.magnitude;
						// If we're against gravity, we need to limit against gravity velocity
						// preferring the strongest against gravity ('push')
						if(velocity.magnitude > againstGravityLimit){	
							velocity = velocity.normalized * againstGravityLimit;
						} else {
							// The velocity is lower than the last update
							// so we'll accept it and set the new last velocity 
							// so we allow slowing the actor
							againstGravityLimit = againstGravityVelocity;
						}
					} else {
						// It's fine to go down, we can forget about limit
						againstGravityLimit = 0f;
					}
					// Any requested component along the gravity axis, up or down, raises the limit
					// to its own size.
					float nextAgainstGravityVelocity = Vector3.Project(nextVelocity,Physics.gravity).magnitude;
					if(nextAgainstGravityVelocity > againstGravityLimit) {
						// If big jump is required, we can allow it
						againstGravityLimit = nextAgainstGravityVelocity;
					}
				}


				Vector3 angularVelocity = Vector3.zero;

				Vector3 obstacleVelocity; 
				Vector3 obstacleAngularVelocity;

				Vector3 currentPosition = r.position;
				Quaternion currentRotation = r.rotation;

				// Keep up with platform movement		
				if(context.usePlatformMovement) {
					// Platform motion only counts when the ground has a non-kinematic rigidbody.
					bool platformActive = AccountForMovingBase(out obstacleVelocity,out obstacleAngularVelocity);
					if(platformActive){
						velocity += obstacleVelocity;
						angularVelocity = obstacleAngularVelocity;
					}
				}
				// Stops movement if setting actual 'position'
				if(usePositionOverride){
					// A position override drops all accumulated motion and snaps to the queued
					// pose.
					velocity 		= Vector3.zero;
					angularVelocity = Vector3.zero;
					currentPosition = nextPosition;
					currentRotation = nextRotation;
				}
				if(useRotationOverride){
					angularVelocity = Vector3.zero;
					currentRotation = nextRotation;
				}

					
				// Add gravity and actual new velocity
				Vector3 gravity = Gravity();
				
				if(context.useGravity && Physics.gravity != Vector3.zero) {
					// Keep velocity against gravity
					// Note: Better results when we don't always press on gravity
					Vector3 nextVelocityIntoGravity = Vector3.Project(nextVelocity,Physics.gravity);
					Vector3 nextVelocityAlongGround = Vector3.ProjectOnPlane(nextVelocity,Physics.gravity);

					Vector3 velocityIntoGravity = Vector3.Project(velocity,Physics.gravity);
					Vector3 velocityAlongGround = Vector3.ProjectOnPlane(velocity,Physics.gravity);

					// True when the requested vertical part is zero or points along gravity. In
					// that case this step's gravity is added to the current vertical speed, for
					// example 9.81 × 0.02 = 0.196 per step, unless the request is larger.
					bool goingAgainstGravity = Vector3.Dot(nextVelocityIntoGravity,Physics.gravity) >= 0;
					
					Vector3 gravityForce = Vector3.zero;

					if(goingAgainstGravity){
						gravityForce = velocityIntoGravity + gravity;

						// If moving against gravity, use the velocity (if stronger) 
						// instead of extra push so we can jump & don't suddenly fall
						if(nextVelocityIntoGravity.sqrMagnitude > gravity.sqrMagnitude){
							gravityForce = nextVelocityIntoGravity;
						}
					} else {
						// A request against gravity replaces the vertical speed outright, which
						// lets jumps start at once.
						gravityForce = nextVelocityIntoGravity;
					}
					// The current and requested horizontal parts add, and the vertical part comes
					// only from gravityForce.
					velocity = velocityAlongGround + nextVelocityAlongGround + gravityForce;

				} else {
					velocity += nextVelocity;
				}
				// Ground/Surface velocity (always from ground normal)				
				Vector3 surfaceVelocity = GetSurfaceVelocity(velocity,nextSurfaceVelocity);
				if(animator != null && context.animationMovementEnabled && !usePositionOverride) {
					// Animator root motion is flattened and added like MoveAlongGround, unless a
					// position override is active this step.
					surfaceVelocity += GetSurfaceVelocity(velocity,animator.velocity);
				}
				// AccountForStepHeight may add lift over a low step or strip motion into
				// obstacles.
				surfaceVelocity = AccountForStepHeight(surfaceVelocity);

				velocity += surfaceVelocity;					

				angularVelocity += nextAngularVelocity;
				if(animator != null && context.animationMovementEnabled && !useRotationOverride) {
					angularVelocity += animator.angularVelocity;
				}
				if(context.alwaysUpright){
					// Keeps only yaw about world up.
					angularVelocity = new Vector3(0,angularVelocity.y,0);
				}
				

				if(angularVelocity.magnitude > r.maxAngularVelocity){
					Debug.LogWarning("Exceeding maximum angular velocity. Trying: " + angularVelocity.magnitude + " Max: " + r.maxAngularVelocity);
				}
				
				// If the actor uses a rigidbody that doesn't respond to collisions etc. (kinematic)
				// we'll have to integrate the velocity by hand
				if(context.isKinematic) {
					currentPosition = currentPosition + velocity*Time.deltaTime;
					if(angularVelocity != Vector3.zero) {
						// Kinematic bodies are integrated by hand. For example, (0, π, 0) rad/s
						// over 0.02 s turns 3.6° about that axis.
						currentRotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * Time.deltaTime,angularVelocity) * currentRotation;
					}
				}

				if(context.isKinematic || usePositionOverride) {
					Teleport(currentPosition,currentRotation);						
				} 
				if(useRotationOverride){
					r.MoveRotation(currentRotation);
				}
				if(!context.isKinematic) {
					// Non-kinematic bodies receive the velocity and let the physics engine move
					// them.
					r.velocity = velocity;
					r.angularVelocity = angularVelocity;
				}
									
				prevVelocity = velocity;
				prevAngularVelocity = angularVelocity;
			}									

			// One-shot requests end here. nextAngularVelocity and nextSurfaceVelocity are left in
			// place, so turning and ground movement continue every step until replaced.
			nextVelocity = Vector3.zero;
			usePositionOverride = false;
			useRotationOverride = false;
			
			ground = null;										
			collisions.Clear();
		}

		/// <summary>
		/// Enter only picks ground, while Stay also records the contact for the step checks.
		/// </summary>
		void OnCollisionEnter(Collision collision){					
			ChooseGround(collision);
		}

		void OnCollisionStay(Collision collision){
			ChooseGround(collision);
			collisions.Add(collision);								
		}
		
		void OnCollisionExit(Collision collision){							
			// Losing contact with the current ground collider makes the actor airborne at once.
			if(ground == collision.collider){
				ground = null;
			}								
		}

		void ChooseGround(Collision collision){						
			foreach(ContactPoint contact in collision.contacts){
				ChooseGround(contact);
			}								
		}		

		/// <summary>
		/// The first compatible contact becomes ground when there is none, and an incompatible
		/// contact on the ground collider drops it. Otherwise a contact replaces the ground only
		/// when it is no steeper and lies further below the actor's pivot.
		/// </summary>
		void ChooseGround(ContactPoint contact){				
			
			float angle;
			float lowness;

			bool groundCompatible = IsGroundCompatible(contact, out angle, out lowness);
			if(groundCompatible && ground == null) {									
				ground = contact.otherCollider;	
				bestGround = contact;
				bestGroundAngle = angle;
				bestGroungLowness = lowness;
			}
			else if(!groundCompatible  && ground == contact.otherCollider) {
				ground = null;
			}
			else {				
				bool lower = angle <= bestGroundAngle;
				bool lowerHeight = lowness > bestGroungLowness;						
				if(lower && lowerHeight) {					
					ground = contact.otherCollider;				
					bestGround = contact;					
					bestGroundAngle = angle;
					bestGroungLowness = lowness;					
				}			
			}											
		}


		/// <summary>
		/// Returns the ground rigidbody's linear velocity plus the tangential speed from its spin
		/// around the actor's offset. For example, at 1 rad/s about up with a 2 m offset over 0.02
		/// s, the offset turns about 1.15°, which adds about 2 m/s.
		/// </summary>
		bool AccountForMovingBase(out Vector3 velocity, out Vector3 angularVelocity){			
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
			// Add platform (or other movement) velocity			
			if(c != null && c.enabled
			   && ground != null && ground.attachedRigidbody != null
			   && !ground.attachedRigidbody.isKinematic) {

				// Basically just follow the platform around in a circular fashion
				// in order to feel tethered to it even if it's moving around differently
				
				// Circular port from platform position
				Vector3 platformOrigin = transform.position - ground.transform.position;
				
				Vector3 w = ground.attachedRigidbody.angularVelocity;
				Quaternion q = Quaternion.AngleAxis( w.magnitude*Time.deltaTime * Mathf.Rad2Deg, w );			
				
				Vector3 curr_pos_rot = q * platformOrigin;
				
				Vector3 vel = curr_pos_rot - platformOrigin;
				Vector3 velocityFromRotation = vel / Time.deltaTime;
				
				angularVelocity = w;
				velocity = ground.attachedRigidbody.velocity + velocityFromRotation;									

				Debug.DrawLine(transform.position,ground.transform.position,Color.white);
				Debug.DrawLine(ground.transform.position,transform.position+velocity,Color.white);
				Debug.DrawLine(transform.position,transform.position+velocity,Color.white);				

				
				return true;
			}
			return false;

		}

		/// <summary>
		/// Removes the part of the velocity that pushes into each contact of static or kinematic
		/// colliders. Steep contacts use a horizontal normal so the actor slides along walls
		/// without being lifted, and the current ground contact is skipped.
		/// </summary>
		Vector3 AccountForObstacles(Vector3 velocity){
			Vector3 newVelocity = velocity;
			foreach(Collision collision in collisions){				
				Rigidbody r = collision.collider.attachedRigidbody;
				if(r != null && !r.isKinematic && !r.gameObject.isStatic){
					continue;
				}
				foreach(ContactPoint contact in collision.contacts){
					if(Vector3.Dot(contact.normal,velocity) >= 0){
						continue;
					}

					float angle;
					float lowness;
					bool groundCompatible = IsGroundCompatible(contact, out angle, out lowness);									
					Vector3 normal = contact.normal;
					Debug.DrawRay(contact.point,contact.normal);
					if(!groundCompatible) {
						normal = Vector3.ProjectOnPlane(normal,-Physics.gravity).normalized;
					} else if(contact.normal == bestGround.normal){
						continue;
					}
					newVelocity = Vector3.ProjectOnPlane(newVelocity,normal);
				}
			}
			return newVelocity;
		}		

		/// <summary>
		/// A contact no higher than stepHeight above the collider bottom counts as a step if a
		/// short probe, cast from just above it into the surface, hits nothing on the same
		/// collider. For example, with stepHeight 0.4, a contact at 0.1 and groundAngle 60, the
		/// probe starts 0.26 up and is 0.15 long.
		/// </summary>
		Vector3 AccountForStepHeight(Vector3 velocity){
			Vector3 newVelocity = velocity;
			bool acceptedStepHeight = false;
			float bestStep = 0;

			bool foundObstacle = false;

			foreach(Collision collision in collisions){				
				Rigidbody r = collision.collider.attachedRigidbody;
				if(r != null && !r.isKinematic && !r.gameObject.isStatic){
					continue;
				}
				foreach(ContactPoint contact in collision.contacts){
					if(Vector3.Dot(contact.normal,velocity) >= 0){
						continue;
					}
					if(contact.normal == bestGround.normal){						
						continue;
					}

					float angle;
					float lowness;

					bool groundCompatible = IsGroundCompatible(contact, out angle, out lowness);

					if(groundCompatible){
						continue; // no obstacle
					}
					
					 // we might get step height from the collision

						// point must be above us
					float height = Vector3.Project(contact.point - GetBottom(),-Physics.gravity).magnitude;

					// Too tall to step over, so the contact is treated as a wall.
					if(height > context.stepHeight){
						foundObstacle = true;
					} else {
						

						float floorHeight = context.stepHeight - height;

						// within radius					
						Vector3 offset = - Vector3.ProjectOnPlane(contact.normal,Physics.gravity).normalized;										
						Vector3 forward = -Physics.gravity.normalized;

						float sinLimit = Mathf.Sin(context.groundAngle * Mathf.Deg2Rad) * floorHeight;
						float cosLimit = Mathf.Cos(context.groundAngle * Mathf.Deg2Rad) * floorHeight;

						Ray floorRay = new Ray(contact.point + forward*sinLimit,offset);
						Debug.DrawRay(floorRay.origin,floorRay.direction);
						Debug.DrawLine(floorRay.origin,floorRay.origin + floorRay.direction*cosLimit,Color.green);
						RaycastHit hit;
						if(collision.collider.Raycast(floorRay,out hit,cosLimit)){
							foundObstacle = true;
							continue;
						}

						acceptedStepHeight = true;
						// The tallest accepted step decides the lift.
						if(height > bestStep){
							bestStep = height;
						}									
					}										
				}
			}
			

			if(acceptedStepHeight && !foundObstacle) {
				Vector3 velocityAlongGravity = Vector3.Project(newVelocity,-Physics.gravity);
				Vector3 velocityOpposingGravity = Vector3.ProjectOnPlane(newVelocity,-Physics.gravity);
				
				// Lift that climbs half the step in one frame, for example 0.5 × 0.2 / 0.02 = 5.
				// It is capped by horizontal speed and replaces the vertical part, which is
				// projected onto up despite its name.
				float gravityPush = 0.5f*bestStep / Time.deltaTime;
				
				if(velocityAlongGravity.magnitude < gravityPush){
					float pushLeft = velocityOpposingGravity.magnitude;
					float pushUp = gravityPush;
					if(pushUp > pushLeft){
						pushUp = pushLeft;
					}
					newVelocity = velocityOpposingGravity + -Physics.gravity.normalized * pushUp;
				}
			}
			else if(foundObstacle){								
				// A single obstacle cancels any step lift, and the actor slides instead.
				newVelocity = AccountForObstacles(velocity);				
			}

			return newVelocity;
		}

		Vector3 GetBottom(){					
			// The bounds point nearest a point far along gravity gives the lowest point of the
			// collider.
			Vector3 closest = c.bounds.ClosestPoint(transform.position + Physics.gravity * 1000);			
			return closest;
		}

		/// <summary>
		/// Ray from just above the contact, tilted by groundAngle about an axis perpendicular to
		/// both normal and gravity.
		/// </summary>
		Ray GetMaxAngleRay(ContactPoint contact){
			float angleLimit = context.groundAngle;


			Vector3 axis = Vector3.Cross(contact.normal,Physics.gravity);
			Vector3 step = Vector3.Cross(axis,Physics.gravity);
			
			Quaternion rot = Quaternion.AngleAxis(angleLimit,axis);
				
			Vector3 topAngle = rot * step;

			Vector3 forward = -Physics.gravity.normalized*0.01f;
			Ray ray = new Ray(contact.point+forward,topAngle);
			return ray;
		}

		Vector3 GetSurfaceVelocity(Vector3 velocity, Vector3 surfaceVelocity) {
			// Trivial stuff - keep height along gravity
			Vector3 actualSurfaceVelocity = Vector3.ProjectOnPlane(surfaceVelocity,Physics.gravity);


			// If we're grounded keep surface velocity
			if(ground != null) {
				// Positive when the velocity has a component along the ground normal, that is,
				// away from the surface. The flat velocity is then kept as is.
				bool goingFurtherIntoGround = Vector3.Dot(Vector3.Project(velocity,bestGround.normal),bestGround.normal) > 0;
				if(goingFurtherIntoGround) {
					return actualSurfaceVelocity;
				}				
				
				Vector3 projectedVelocity = Vector3.ProjectOnPlane(actualSurfaceVelocity,bestGround.normal).normalized;
				// Otherwise the flat velocity is tilted onto the ground plane with its speed kept,
				// so 2 m/s on a 30° slope stays 2 m/s along the slope.
				return projectedVelocity*actualSurfaceVelocity.magnitude;
			}
			return actualSurfaceVelocity;
		}

		/// <summary>
		/// Measures the angle between up (opposite gravity, or world up when gravity is zero) and
		/// the contact normal. With groundAngle 60, floors and 45° slopes are ground but 90° walls
		/// are not. Lowness is positive for contacts below the pivot.
		/// </summary>
		bool IsGroundCompatible(ContactPoint contact, out float angle, out float lowness){
			Vector3 gravityNormal = Vector3.up;
			if(Physics.gravity.magnitude > 0) {
				gravityNormal = - Physics.gravity;
			}
			
			Vector3 down = -gravityNormal;

			angle = Vector3.Angle(gravityNormal,contact.normal);
			lowness = Vector3.Dot(contact.point - transform.position,down);
							
			bool angleLowerThanGroundAngle = angle < context.groundAngle;
			return angleLowerThanGroundAngle;
		}

		Vector3 Gravity(){
			if(context.useGravity){				
				if(!grounded){
					return Physics.gravity * Time.deltaTime;
				} else {
					// When grounded, the same gravity magnitude presses along the ground normal
					// instead of straight down, so the actor holds to slopes.
					return Physics.gravity.magnitude * -bestGround.normal * Time.deltaTime;
				}
			}
			return Vector3.zero;
		}	

		/// <summary>
		/// Clears every queued request, including the persistent turn and surface velocities.
		/// </summary>
		void Reset(){
			usePositionOverride = false;
			useRotationOverride = false;
			nextVelocity = Vector3.zero;
			nextAngularVelocity = Vector3.zero;
			nextSurfaceVelocity = Vector3.zero;
			nextPosition = Vector3.zero;
			nextRotation = Quaternion.identity;
		}

		void SetupContextVariables(){							
			r.isKinematic = context.isKinematic;
			r.detectCollisions = context.collisionEnabled;			
			
			var agent= GetComponent<UnityEngine.AI.NavMeshObstacle>();
			if(agent != null){
				agent.enabled = context.navMeshObstacle;
			}
		}

		public void SetContext(Context ctx) {
			// Same instance means no change, so queued moves survive.
			if(ctx == context) {return;}			
			
			context = ctx;

			// A new context discards queued motion and overrides before the new flags are applied.
			Reset();

			SetupContextVariables();

		}

		
		public void MoveByVelocity(Vector3 velocity) {				
			// Consumed by the next FixedUpdate, then cleared.
			nextVelocity = velocity;
		}

		public void RotateByVelocity(Vector3 angularVelocity) {
			nextAngularVelocity = angularVelocity;
		}

		public void MoveByRelativeVelocity(Vector3 velocity) {
			// Local-space values are turned into world space by the current rotation at call time.
			Vector3 worldSpaceVelocity = transform.rotation*velocity;
			MoveByVelocity(worldSpaceVelocity);
		}

		public void RotateByRelativeVelocity(Vector3 angularVelocity) {
			Vector3 worldSpaceAngularVelocity = transform.rotation * angularVelocity;
			RotateByVelocity(worldSpaceAngularVelocity);
		}

		public void MoveAlongGround(Vector3 velocity) {
			// Persists across steps until changed or Reset.
			nextSurfaceVelocity = velocity;	
		}


		public void MoveForward(float speed) {
			MoveAlongGround(transform.forward*speed);
		}

		public void MoveRight(float speed) {
			MoveAlongGround(transform.right*speed);
		}

		public void RotateRight(float angularSpeed) {
			RotateByVelocity(transform.up*angularSpeed);
		}

		public void Warp(Vector3 position, Quaternion rotation) {			
			// Next FixedUpdate drops velocity and teleports to this pose.
			nextVelocity = Vector3.zero;
			nextAngularVelocity = Vector3.zero;
			
			usePositionOverride = true;
			useRotationOverride = true;
			
			nextPosition = position;
			nextRotation = rotation;
		}

		public void SetRotation(Quaternion rotation) {
			nextAngularVelocity = Vector3.zero;
			
			// Only the rotation is overridden; position keeps moving normally.
			useRotationOverride = true;			
			
			nextRotation = rotation;
		}

		void Teleport(Vector3 position, Quaternion rotation){			
			// Navigation components are disabled around the move and then restored to their prior
			// state.
			var agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
			bool agentWasEnabled = false;

			var obstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();
			bool obstacleWasEnabled = false;
			
			if(agent != null) {
				agentWasEnabled = agent.enabled;
				agent.enabled = false;
			}	
			if(obstacle != null) {
				obstacleWasEnabled= obstacle.enabled;
				obstacle.enabled = false;
			}

			r.MovePosition(position);
			r.MoveRotation(rotation);
			
			
			if(agent != null) {
				agent.enabled = agentWasEnabled;
			}
			if(obstacle != null) {
				obstacle.enabled = obstacleWasEnabled;
			}
		}


		void OnDrawGizmos(){					
			Gizmos.color = Color.red;
			// Draws the last applied velocities from the transform.
			Gizmos.DrawLine(transform.position, transform.position + prevVelocity);

			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position + prevAngularVelocity);
		}


		void OnDrawGizmosSelected() {
			Gizmos.color = Color.yellow;
			if(c != null) {				
				Gizmos.DrawWireCube(c.bounds.center,c.bounds.size);
			}
			Gizmos.color = Color.magenta;
			Gizmos.DrawRay(bestGround.point,bestGround.normal);
		}

		/// <summary>
		/// Per-actor movement settings, swapped in whole by SetContext.
		/// </summary>
		public class Context
		{
			public bool isKinematic = false;

			public bool useGravity = true;
			public bool collisionEnabled = true;
			public bool navMeshObstacle = false;
			public bool animationMovementEnabled = true;

			public bool alwaysUpright = true;
			public bool usePlatformMovement = true;

			/// <summary>
			/// Steepest slope, in degrees, still treated as ground.
			/// </summary>
			public float groundAngle = 60;
			/// <summary>
			/// Tallest rise, in world units, the actor may climb automatically.
			/// </summary>
			public float stepHeight = 0.4f;
			public float ledgeWidth = 0.1f;
			
			public bool disableMovement = false;

			public Context() {
			}

			public void Merge(Context other) {
				// Copies other's properties and fields into this instance.
				AdvUtils.CopyPropertiesTo<Context, Context>(other, this);
				AdvUtils.CopyFieldsTo<Context, Context>(other, this);
			}
		}
	}
}
