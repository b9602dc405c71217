using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// Runs once every start requirement has arrived. It hides the loading screen, starts the
	/// intro, and reports load time.
	/// </summary>
	public class RhythmLoadedCommand : EventCommand
	{
		public RhythmLoadedCommand() : base()
		{
		}

		[Inject]
		public IRhythmModel model { get; set;}

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set;}

		[Inject(AnalyticsServiceType.GOOGLE)]
		public IAnalyticsService analytics { get; set; }

		[Inject]
		public ITimingService timer { get; set; }

		//This command is fired when the rhythm sheets are loaded from the atlas and parsed
		//It is the main controller for alting everything else in unity
		public override void Execute()
		{
			// Collects garbage from setup now rather than during play.
			GC.Collect();

			//Dispatch events out for listeners
			crossDispatcher.Dispatch(RhythmEvent.RHYTHM_LOAD_COMPLETE);
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");
			dispatcher.Dispatch(RhythmEvent.START_INTRO);

			// Start timing the gameplay
			analytics.LogEvent ("RHYTHM", "LOAD_COMPLETE", model.label);
			analytics.LogScreen("rhythm_intro_" + model.label);
			// The timer is stopped before its elapsed time is read. The time is logged in
			// milliseconds, e.g. 2.5 s is logged as 2500.
			timer.Stop("Rhythm Load");
			analytics.LogTiming ("RHYTHM", (long)(timer.GetElapsedTime("Rhythm Load") * 1000.0), "LOAD_COMPLETE", model.label);
		}

	}
}
