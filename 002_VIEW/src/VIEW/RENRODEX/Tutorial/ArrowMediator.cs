/*
 * Keeps the arrow effects in step with the tutorial service. When the service dispatches its ARROW
 * event, the mediator reads the ARROW highlight table and places or updates an arrow for each
 * widget in it. It then has the view drop arrows for widgets that are no longer listed.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ArrowMediator : TutorialEffectMediator
	{
		[Inject]
		public ArrowView view { get; set; }

		public override void OnRegister()
		{
			RegisterRoutines(view);
			view.init();
			tutorialService.dispatcher.AddListener(TutorialServiceEvent.ARROW, OnArrows);
		}

		public override void OnRemove()
		{
			UnRegisterRoutines(view);
			tutorialService.dispatcher.RemoveListener(TutorialServiceEvent.ARROW, OnArrows);
		}

		private void OnArrows()
		{
			Dictionary<UIWidget, object> current = tutorialService.highlights[HighlightStyle.ARROW];
			HashSet<UIWidget> current_set = new HashSet<UIWidget>();

			foreach(KeyValuePair<UIWidget, object> pair in current)
			{
				view.SetButton(pair.Key, pair.Value as ArrowVO);
				current_set.Add(pair.Key);
			}

			// The set holds every widget still in the table, so only arrows whose widget has left
			// the table fall outside it.
			view.RemoveExcludedButtons(current_set);
		}
	}
}
