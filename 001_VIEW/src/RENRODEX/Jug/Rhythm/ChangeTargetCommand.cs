/*
 * Stores the target id from the event, then either starts the tutorial or logs the rhythm game
 * screen.
 */
using UnityEngine;

using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ChangeTargetCommand : EventCommand
	{
		[Inject]
		public IRhythmModel model { get; set; }
		[Inject]
		public IScoreModel score { get; set; }
		[Inject]
		public ISequenceModel sequence { get; set; }
		[Inject(AnalyticsServiceType.ALL)] 
		public IAnalyticsService analytics { get; set; }

		public override void Execute()
		{
			string id = evt.data as string;
			model.currentTargetId = id;
			// The tutorial can start only before the first volley, and only when it is enabled and
			// not completed or when it is forced. Every other call logs the screen under the
			// model's label.
			if(!model.afterFirstVolley && ((model.tutorial && !model.tutorialCompleted) || model.tutorialForce))
			{
				dispatcher.Dispatch("START_TUTORIAL");
			}
			else
			{			
				analytics.LogScreen("rhythm_game_" + model.label);
			}
			// On the first volley at all
			model.afterFirstVolley = true;
		}
	}
}
