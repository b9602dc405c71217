/*
 * Makes the actor this action runs for stop following, by dispatching UNFOLLOW with that actor,
 * then finishes at once. It takes no script parameters.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.ACC;

using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionUnfollow : ScriptActionBase
	{
		public const string ActionKey = "unfollow";

		public ScriptActionUnfollow(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			theActor = actor;
		}

		/// <summary>
		/// Every slot index yields null, since the action has no parameters.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				default:
					return null;
			}
		}

		private ActorVO theActor { get; set; }

		protected override bool ValidateParams()
		{
			return theActor != null;
		}

		protected override bool Execute()
		{
			// On a missing actor it returns false without calling Finish.
			if (theActor == null)
			{
				Debug.LogError("ScriptActionUnfollow: could not determine who should stop following");
				return false;
			}

			var iParams = new FollowParams
			{
				actor = theActor
			};
			dispatcher.Dispatch("UNFOLLOW", iParams);
			Finish();

			return true;
		}
	}
}
