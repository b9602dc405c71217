/*
 * Ends a round by copying the score model's counters into score.results, computing the star count,
 * and dispatching COMMAND_QUIT.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmEndCommand : EventCommand
	{
		public RhythmEndCommand () : base()
		{
		}

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		public override void Execute ()
		{
			CalculateResults ();
			dispatcher.Dispatch (RhythmEvent.COMMAND_QUIT);
		}
	

		private void CalculateResults()
		{
			// victory is false only when LoseCommand has set model.failed.
			score.results.victory = !model.failed;
			score.results.correct = score.correct;
			score.results.misses = score.misses;
			score.results.score = score.score;
			score.results.skips = score.skips;
			score.results.strikes = score.strikes;

			int starCount;
			// Counts thresholds from the first until the first one the score falls short of:
			// thresholds 100, 200, 300, 400 and 500 with a score of 250 give 2, and a score of 500
			// or more gives 5.
			for(starCount = 0; starCount < score.stars.Length; starCount++)
			{
				if(score.score < score.stars[starCount])
				{
					break;
				}
			}
			score.results.stars = starCount;
		}

		private void PesentResults()
		{
			//Trigger the result screen popup
			RhythmResultsWindowParameters parameters = new RhythmResultsWindowParameters()
			{
				results = score.results,
				confirmEventType = RhythmEvent.COMMAND_QUIT
			};
			// Uses the popup resource that RhythmStartCommand registers; confirming the popup
			// dispatches COMMAND_QUIT.
			popupFactoryService.createAndAddPopup("RhythmResultsWindow", parameters, true);
			
		}


	}
}
