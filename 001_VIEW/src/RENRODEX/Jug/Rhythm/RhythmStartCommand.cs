/*
 * Begins loading a rhythm round. Execute records the activity and label, registers the module, the
 * dev commands and the results popup, and saves the render settings for RhythmQuitCommand to
 * restore. It also creates a barrier that fires COMMAND_LOADED once the music, sequence, voices,
 * 3D objects and background all report ready. It then dispatches COMMAND_SETUP_GAME, either at
 * once if the objectives sheet is ready or from Finish when the sheet's READY event arrives,
 * retaining the command while it waits.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.mediation.api;
using DataModel = VIEW.RENRODEX.Jug.Common.IMiniGameDataModel;
using BackgroundSceneModel = VIEW.RENRODEX.Jug.Common.IBackgroundSceneModel;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmStartCommand : EventCommand
	{
		public RhythmStartCommand() : base()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }
		
		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IConsoleRegisterService consoleRegisterService {get; set;}
		
		[Inject]
		public IModuleManagerService moduleManagerService { get; set; }
		
		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public DataModel miniGameDataModel { get; set; }

		[Inject]
		public IBarrierService barrier { get; set; }

		[Inject]
		public IBackgroundSceneModel backgroundSceneModel { get; set; }

		[Inject]
		public IRenderSettingsService renderSettingsService { get; set; }

		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		[Inject]
		public ITimingService timer { get; set; }

		[Inject(AnalyticsServiceType.GOOGLE)]
		public IAnalyticsService analytics { get; set; }
		
		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		//This command is fired when the rhythm game start button is pressed
		public override void Execute()
		{
			// RhythmLoadedCommand stops and logs this timer under the same name.
			timer.Start("Rhythm Load");
			moduleManagerService.Add(model.moduleName, contextView, dispatcher, RhythmEvent.COMMAND_QUIT);

			Debug.Log("Starting Rhythm Game");

			// Read settings from the incoming data model
			model.activity = miniGameDataModel.activity;
			// A null label falls back to the activity id for analytics.
			model.label = (miniGameDataModel.label != null) ? miniGameDataModel.label : model.activity;
			analytics.LogEvent ("RHYTHM", "LOAD_START", model.label);

			//Register dev commands
			consoleRegisterService.RegisterAll(new DevCommands());
			popupFactoryService.RegisterResource("RhythmResultsWindow");

			//Save the render settings, this way we can reload things after a
			renderSettingsService.Save();

			//Get the text asset that holds the rules for the background image
			TextAsset backgroundSceneRules = Resources.Load<TextAsset>("RythmBackgroundSceneRules");
			// The rules asset is optional; without it the background model's rules are left
			// unassigned here.
			if(backgroundSceneRules != null)
			{
				backgroundSceneModel.backgroundSceneRules = backgroundSceneRules.text;
			}

			//Init tutorial complete
			model.tutorialCompleted = PersistenceModel.main.getBool("RHYTHM_TUTORIAL_COMPLETED");

			//Start the barrier
			string[] events = new string[] {
				RhythmEvent.VIEW_MUSIC_LOADED,
				RhythmEvent.MODEL_SEQUENCE_SETUP_COMPLETE,
				RhythmEvent.MODEL_VOICES_PRECACHED,
				RhythmEvent.MODEL_3D_OBJECTS_READY,
				"MODEL_BACKGROUND_READY"
				};
			// The barrier is created before setup is dispatched, so it is already listening when
			// setup starts the work whose completion events it waits for.
			barrier.Create("Start Game Requirements", RhythmEvent.COMMAND_LOADED, events);

			//Start the objectives
			if(objectivesModel.ready)
			{
				dispatcher.Dispatch(RhythmEvent.COMMAND_SETUP_GAME);
			}
			else
			{
				Retain();
				objectivesModel.dispatcher.AddListener("READY", Finish);
				// A sheet that is already loading is not restarted; the READY listener catches its
				// completion either way.
				if (!objectivesModel.loading)
				{
					objectivesModel.LoadSheet();
				}
			}
			// This runs on both branches, so music volume is zero even while the command waits for
			// the sheet.
			gameConfigModel.musicVolume = 0f;
		}

		/// <summary>
		/// Detaches first so a second READY cannot run setup again, then balances the Retain from
		/// Execute.
		/// </summary>
		private void Finish()
		{
			objectivesModel.dispatcher.RemoveListener("READY", Finish);
			dispatcher.Dispatch(RhythmEvent.COMMAND_SETUP_GAME);
			Release();
		}
	}
}
