/*
 * Shows or hides the click blocker to match the tutorial service's blockClicks flag. The current
 * value is applied once at registration and again on each BLOCK_CLICKS_CHANGED event.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class BlockClicksMediator : EventMediator
	{
		[Inject]
		public BlockClicksView view { get; set; }
	
		[Inject]
		public ITutorialService tutorialService { get; set; }

		public override void OnRegister()
		{
			view.init();
			tutorialService.dispatcher.AddListener(TutorialServiceEvent.BLOCK_CLICKS_CHANGED, OnBlockClicksChanged);
			// Called directly so the view also matches a flag that was set before this mediator
			// registered.
			OnBlockClicksChanged();
		}

		public override void OnRemove()
		{
			tutorialService.dispatcher.RemoveListener(TutorialServiceEvent.BLOCK_CLICKS_CHANGED, OnBlockClicksChanged);
		}

		private void OnBlockClicksChanged()
		{
			view.SetBlocking(tutorialService.blockClicks);
		}
	}
}
