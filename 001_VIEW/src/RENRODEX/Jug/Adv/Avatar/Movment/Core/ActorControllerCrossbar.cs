/*
 * Lets several movement controllers share one actor while only one drives it at a time. Each
 * controller registers once and receives its own movement and animator contexts; SetController
 * hands the chosen controller's contexts to ActorAnimation and ActorMovement, and each movement
 * method forwards only when its caller is the current controller, ignoring the rest. Awake adds
 * ActorAnimation and ActorMovement if the GameObject lacks them.
 */
using UnityEngine;
using System.Collections.Generic;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core
{
    public class ActorControllerCrossbar : MonoBehaviour
	{
		
		private class ControllerStateInfo
		{
			public Context movementContext;
			public AnimatorContext animatorContext;
		}

		private ActorAnimation avatarAnimation;
		private ActorMovement avatarMovement;
		
		/// <summary>
		/// Null until SetController picks one, so before that every movement call is dropped.
		/// </summary>
		private object currentController;
		
		/// <summary>
		/// Keyed by the controller object itself; each entry holds the same context instances
		/// returned to that controller by RegisterController.
		/// </summary>
		private Dictionary<object, ControllerStateInfo> controllerMap =
			new Dictionary<object, ControllerStateInfo>();

		void Awake ()
		{
			avatarAnimation = GetComponent<ActorAnimation>();
			if (avatarAnimation == null)
			{
				avatarAnimation = gameObject.AddComponent<ActorAnimation>();
			}
			
			avatarMovement = GetComponent<ActorMovement>();
			if (avatarMovement == null)
			{
				avatarMovement = gameObject.AddComponent<ActorMovement>();
			}
		}

		public void RegisterController(object controller, 
			out Context movementContext, 
			out AnimatorContext animatorContext)
		{
			// A second registration is refused with an error and the out contexts come back null,
			// so the caller cannot assume they are set.
			if (controllerMap.ContainsKey(controller))
			{
				Debug.LogError("Controller already registered: " + controller.GetType());
				movementContext = null;
				animatorContext = null;
				return;
			}
			movementContext = new Context();
			animatorContext = new AnimatorContext();
			
			var controllerStateInfo = new ControllerStateInfo
			{
				movementContext = movementContext,
				animatorContext = animatorContext								
			};
			
			controllerMap.Add(controller, controllerStateInfo);
		}

		public void SetController(object controller)
		{
			// Null clears the active controller and gives animation and movement fresh default
			// contexts, so no controller's state stays applied.
			if (controller == null)
			{
				avatarAnimation.SetContext(new AnimatorContext());
				avatarMovement.SetContext(new Context());
				currentController = controller;
				return;
			}
			
			if (controllerMap.ContainsKey(controller))
			{
				var controllerStateInfo = controllerMap[controller];
				avatarAnimation.SetContext(controllerStateInfo.animatorContext);
				avatarMovement.SetContext(controllerStateInfo.movementContext);
				currentController = controller;
				return;
			}

			// An unregistered controller only logs; the current controller and contexts stay as
			// they were.
			Debug.LogError("Controller not registered, but trying to set it as the main controller: " + controller.GetType());
		}
		
		public bool IsController(object controller)
		{
			return currentController == controller;
		}

		/// <summary>
		/// Returns null when no controller is set, otherwise the short type name of the current
		/// one.
		/// </summary>
		public string GetControllerName()
		{
			string controllerName = null;
			if (currentController != null)
			{
				controllerName = currentController.GetType().Name;
			}

			return controllerName;
		}

		/// <summary>
		/// Each method from here on forwards to ActorMovement only when IsController(controller) is
		/// true; other callers' commands are dropped without any message.
		/// </summary>
		public void MoveByVelocity(object controller, Vector3 velocity)
		{
			if (IsController(controller))
			{
				avatarMovement.MoveByVelocity(velocity);
			}
		}
		
		public void RotateByVelocity(object controller, Vector3 angularVelocity)
		{
			if (IsController(controller))
			{
				avatarMovement.RotateByVelocity(angularVelocity);
			}
		}
		
		public void MoveByRelativeVelocity(object controller, Vector3 velocity)
		{
			if (IsController(controller))
			{
				avatarMovement.MoveByRelativeVelocity(velocity);
			}
		}
		
		public void RotateByRelativeVelocity(object controller, Vector3 angularVelocity)
		{
			if (IsController(controller))
			{
				avatarMovement.RotateByRelativeVelocity(angularVelocity);
			}
		}
		
		public void MoveAlongGround(object controller, Vector3 velocity)
		{
			if (IsController(controller))
			{
				avatarMovement.MoveAlongGround(velocity);
			}
		}

		public void MoveForward(object controller, float speed)
		{
			if (IsController(controller))
			{
				avatarMovement.MoveForward(speed);
			}
		}
		
		public void MoveRight(object controller, float speed)
		{
			if (IsController(controller))
			{
				avatarMovement.MoveRight(speed);
			}
		}
		
		public void RotateRight(object controller, float angularSpeed)
		{
			if (IsController(controller))
			{
				avatarMovement.RotateRight(angularSpeed);
			}
		}
		
		public void Warp(object controller, Vector3 position, Quaternion rotation)
		{
			if (IsController(controller))
			{
				avatarMovement.Warp(position, rotation);
			}
		}
		
		public void SetRotation(object controller, Quaternion rotation)
		{
			if (IsController(controller))
			{
				avatarMovement.SetRotation(rotation);
			}
		}

		
	}
}
