/*
 * Makes one actor turn toward another. Execute dispatches LOOK_AT with the pair and calls Finish
 * at once, without waiting for the turn to complete.
 */
using UnityEngine;
using System;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionLookAt : ScriptActionBase
	{
		public const string ActionKey = "look_at";

		public ScriptActionLookAt(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) 
		{
			theActor = actor;
			// The first parameter is the actor to look at.
			lookTarget = p1.Actor;		
		}	
		
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(ActorVO);
			}
			return null;
		}
		
		private ActorVO theActor { get; set; }
		private ActorVO lookTarget { get; set; }

		protected override bool ValidateParams()
		{
			return theActor != null && lookTarget != null;
		}
		
		protected override bool Execute()
		{
			if(theActor != null && lookTarget != null)
			{
				dispatcher.Dispatch(ControllerEvent.LOOK_AT, new FollowParams(){actor = theActor, actorFollowTarget = lookTarget});
				Finish();
				
				return true;
			}
			else
			{
				// If either actor is missing, an error is logged, but Finish is still called and
				// Execute returns false.
				Debug.LogError("ScriptActionLookAt: could not determine who looks at whom");
				Finish();
				return false;
			}
		}
	}	
}
