/*
 * Leaves the round from the menu: it flags results.earlyExit and dispatches COMMAND_QUIT directly,
 * skipping the result calculation, so RhythmQuitCommand logs an EARLY_EXIT event instead of the
 * completion events.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmMenuExitCommand : EventCommand
	{
		public RhythmMenuExitCommand () : base()
		{
		}

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		public override void Execute ()
		{
			score.results.earlyExit = true;
			dispatcher.Dispatch (RhythmEvent.COMMAND_QUIT);
		}


	}
}
