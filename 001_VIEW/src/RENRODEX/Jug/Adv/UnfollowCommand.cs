/*
 * Clears the follow flag on the ActorVO payload and dispatches FOLLOW_CHANGED with it. A missing
 * or non-ActorVO payload is logged and nothing else happens.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class UnfollowCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		override public void Execute()
		{
			ActorVO follower = evt.data as ActorVO;
			if (follower == null)
			{
				Debug.LogError("Follower data missing");
				return;
			}

			follower.follow = false;
			dispatcher.Dispatch(ActorEvents.FOLLOW_CHANGED, follower);
		}

	}
}
