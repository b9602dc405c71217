/*
 * Steers the actor toward its navigation target each frame through the sibling
 * ActorControllerCrossbar, whose commands take effect only while this component is the current
 * controller; navInfo and crossbar are set in Start, which must run before Update.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller
{
	public class NavRaw : MonoBehaviour, INav, IActorBehavior
	{

		public NavCommon navInfo { get; private set; }
		
		private ActorControllerCrossbar crossbar;
		private float navSpeed = 2;
		private float turnSpeed = 2;
		
		public AnimatorContext GetAnimatorContext()
		{
		    return null;
		}
		
		public Context GetMovementContext()
		{
		    return null;
		}
		
		public void MergeAnimatorContext(AnimatorContext context)
		{

		}
		
		public void MergeMovementContext(Context context)
		{
		    
		}

		public void MergeNavCommon(NavCommon navCommon)
		{
		    navInfo.Merge(navCommon);
		}
			
		void Start ()
		{
			navInfo = new NavCommon (transform);
		    crossbar = GetComponent<ActorControllerCrossbar>();
		    Context navContext;
		    AnimatorContext animatorContext;
		    crossbar.RegisterController(this, out navContext, out animatorContext);
		}
		
		void Update ()
		{
		    if (!navInfo.complete)
		    {
		        Vector3 velocity = navInfo.direction * navSpeed;
		        // Flattening onto the plane normal to the actor's up keeps the turn and the final
		        // look rotation from tilting the actor.
		        Vector3 surfaceDirection = Vector3.ProjectOnPlane(navInfo.direction, transform.up);
		        float angle = Vector3.Angle(transform.forward, surfaceDirection);
		        crossbar.MoveAlongGround(this, velocity);
		        // Turn sign: forward (0,0,1), up (0,1,0) and direction (1,0,0) give cross (0,1,0)
		        // and dot 1, so the actor turns right by turnSpeed; a target on the left gives a
		        // negative dot.
		        float right = Vector3.Dot(Vector3.Cross(transform.forward, surfaceDirection), transform.up);
		        if (right < 0)
		        {
		            crossbar.RotateRight(this, -turnSpeed);
		        }
		        else
		        {
		            crossbar.RotateRight(this, turnSpeed);
		        }
		        // Within 5 degrees the heading snaps to face the target exactly instead of turning
		        // by a fixed step.
		        if (angle < 5)
		        {
		            crossbar.SetRotation(this, Quaternion.LookRotation(surfaceDirection, transform.up));
		        }
		    }
		}
		
	}

}
