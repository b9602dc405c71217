/*
 * Drives the modal blocker from the MODAL highlight table. On each MODAL event it clears the view
 * when the table is empty. Otherwise it frames one widget.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ModalMediator : EventMediator
	{
		[Inject]
		public ModalView view { get; set; }
	
		[Inject]
		public ITutorialService tutorialService { get; set; }

		public override void OnRegister()
		{
			view.init();
			tutorialService.dispatcher.AddListener(TutorialServiceEvent.MODAL, OnModal);
		}

		public override void OnRemove()
		{
			tutorialService.dispatcher.RemoveListener(TutorialServiceEvent.MODAL, OnModal);
		}

		private void OnModal()
		{
			Dictionary<UIWidget, object> current = tutorialService.highlights[HighlightStyle.MODAL];
			if(current.Count == 0)
			{
				view.Clear();
			}
			else
			{
				// Only the first entry is used, and which entry comes first follows the
				// dictionary's enumeration order.
				foreach(KeyValuePair<UIWidget, object> pair in current)
				{
					view.SetButton(pair.Key);
					break;
				}
			}
		}
	}
}
