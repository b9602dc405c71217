/*
 * Initialises the injected SubscriptionGroupView when registered; removal does nothing because no
 * listeners are added.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;


namespace VIEW.RENRODEX.Jug.Common
{
	public class SubscriptionGroupMediator : EventMediator
	{
		[Inject]
		public SubscriptionGroupView view { get; set; }
		
		public override void OnRegister () {
			view.init();
		}


        public override void OnRemove () {
		}
	}
}
