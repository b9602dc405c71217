/*
 * Tears down a rhythm round and hands control back. It logs analytics, unregisters the dev
 * commands added at start, clears cached voice clips and images, unloads the music and background,
 * and restores the render settings saved at start. It then reports MODULE_COMPLETE locally and
 * RHYTHM_COMPLETE with the results across contexts.
 */
using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmQuitCommand : EventCommand
	{
		public RhythmQuitCommand () : base()
		{
		}

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set;}

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		[Inject]
		public IConsoleRegisterService consoleRegisterService { get; set;}

		[Inject]
		public IRenderSettingsService renderSettingsService { get; set; }

        [Inject]
        public IVocabAudioModel vocabAudioModel { get; set; }

		[Inject]
		public IImagePrecacheService imagePrecacheService { get; set; }

		[Inject(AnalyticsServiceType.GOOGLE)]
		public IAnalyticsService analytics { get; set; }
		
		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		public override void Execute ()
		{
			Debug.Log("Quiting " + model.moduleName);
			SendAnalytics();

			//Unregister all of the dev commands
			consoleRegisterService.UnRegisterAll(new DevCommands());

			// Clears the clips PrecacheVoiceCommand stored, so a later round starts from an empty
			// cache.
			vocabAudioModel.Clear();
			imagePrecacheService.Clear();

			dispatcher.Dispatch(RhythmEvent.COMMAND_UNLOAD_MUSIC);
			dispatcher.Dispatch("COMMAND_UNLOAD_BACKGROUND_IMAGE");
			dispatcher.Dispatch("COMMAND_UNLOAD_BACKGROUND_SCENE");

			//Restore the render settings
			renderSettingsService.Restore();

			//Clean up
			GC.Collect();
			// The payload is an array of the event name followed by the module name registered
			// with the module manager at start.
			dispatcher.Dispatch("MODULE_COMPLETE", new string[]{"MODULE_COMPLETE", model.moduleName});
			crossDispatcher.Dispatch(RhythmEvent.RHYTHM_COMPLETE, score.results);
		}

		private void SendAnalytics()
		{
			// An early exit logs one event; a normal end logs both PLAY_COMPLETE and
			// COMPLETE_EXIT, each with the final score.
			if (score.results.earlyExit)
			{
				analytics.LogEvent ("RHYTHM","EARLY_EXIT", model.label, score.score);
			}
			else
			{
				// Always end game with event
				analytics.LogEvent ("RHYTHM","PLAY_COMPLETE", model.label, score.score);

				// Track what happens based on the exit
				analytics.LogEvent ("RHYTHM","COMPLETE_EXIT", model.label, score.score);
			}
		}
	}
}
