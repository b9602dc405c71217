/*
 * Deactivates the cage view when MODEL_GOAL_COMPLETED carries a GoalVO whose boundary matches the
 * view's id. Events without a GoalVO, or for other boundaries, are ignored.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class CageMediator : EventMediator
	{
		[Inject]
		public CageView view{get;set;}

		[Inject]
		public IAdvModel model{get;set;}
		
		public override void OnRegister()
		{			 
			dispatcher.AddListener("MODEL_GOAL_COMPLETED", OnConversationComplete);
			view.init();
		}
		
		public override void OnRemove()
		{
			 dispatcher.RemoveListener("MODEL_GOAL_COMPLETED", OnConversationComplete);
		}

		private void OnConversationComplete(IEvent evt)
		{
			GoalVO goal = evt.data as GoalVO;
			//clear boundary object when conversation is completed
			if (goal != null && goal.boundary == view.id)
			{
				view.DisableColliders();
			}
		}

	}
}
