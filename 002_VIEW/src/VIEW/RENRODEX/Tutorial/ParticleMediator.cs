/*
 * Keeps particle effects in step with the PARTICLES highlight table. On each PARTICLES event it
 * creates or updates the effect for every listed widget with its ParticlesVO. It then has the view
 * remove effects for widgets that are no longer in the table.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ParticleMediator : TutorialEffectMediator
	{
		[Inject]
		public ParticleView view { get; set; }

		public override void OnRegister()
		{
			RegisterRoutines(view);
			view.init();
			tutorialService.dispatcher.AddListener(TutorialServiceEvent.PARTICLES, OnParticles);
		}

		public override void OnRemove()
		{
			UnRegisterRoutines(view);
			tutorialService.dispatcher.RemoveListener(TutorialServiceEvent.PARTICLES, OnParticles);
		}

		private void OnParticles()
		{
			Dictionary<UIWidget, object> current = tutorialService.highlights[HighlightStyle.PARTICLES];
			HashSet<UIWidget> current_set = new HashSet<UIWidget>();

			foreach(KeyValuePair<UIWidget, object> pair in current)
			{
				view.SetButton(pair.Key, pair.Value as ParticlesVO);
				current_set.Add(pair.Key);
			}

			// Widgets missing from this set have left the table, so their effects are the ones
			// removed.
			view.RemoveExcludedButtons(current_set);
		}
	}
}
