using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Ends the adventure: saves state, logs analytics, tears down registrations and scenes, resets
	/// menu flags and can restart.
	/// </summary>
	public class QuitCommand : EventCommand
	{
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)] public IEventDispatcher crossDispatcher { get; set; }
		[Inject] public IAdvModel model { get; set; }
		[Inject] public IQuestModel questModel { get; set; }
		[Inject] public EnvModel envModel { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }
		[Inject] public ShellService shellService { get; set; }
		[Inject] public IExpressionEngine ee { get; set; }
		[Inject] public IBackgroundSceneModel backgroundSceneModel { get; set; }
		[Inject] public IManagerConfigModel managerConfigModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }
		[Inject] public IQAModel qaModel { get; set; }
		[Inject] public IJSONBlobPatchesDownloadService patchesDLSvc { get; set; }
		[Inject] public IAdvAnalyticsService analytics { get; set; }
		[Inject(AnalyticsServiceType.ALL)] public IAnalyticsService analyticsAll { get; set; }
		[Inject] public IResourceModel resources { get; set; }
		[Inject] public ITimingService timer { get; set; }

		public override void Execute()
		{
			Shell sh = new Shell();
			// Disable taps so they do not interfere with ending the adventure and
			// moving into the next adventure.
			sh.Queue("touch_tag_enabled false");

			// Only string data is read; any other type, including a bool, makes restart null,
			// TryParse fails and no restart happens.
			string restart = evt.data as string;
			bool _restart;
			bool.TryParse( restart, out _restart );

			Debug.Log( "Quitting " + model.moduleName );

			if ( model.saveOnExit )
			{
				model.SaveActorPositions();
				// activityState may be null here, so the analytics check below also guards it.
				if( model.activityState != null )
				{
					model.activityState.SaveTimeSpent();
				}
			}
			
			Dictionary<string, string> attributes = new Dictionary<string, string>
			{
				{"POINTS", resources.getResourceValue( "SOFT" ).ToString() }
			};
			
			// The device token is sent only when a new user finishes the adventure.
			if(model.activityState != null && model.activityState.IsNewUserAdv() && model.complete)
			{
				var tok = envModel.PushNotificationDeviceToken;
				if (!string.IsNullOrEmpty(tok))
				{
					attributes.Add("DEVICE_TOKEN", envModel.PushNotificationDeviceToken);
					analyticsAll.UpdateUser("DEVICE_TOKEN", envModel.PushNotificationDeviceToken);
				}
			}
			
			string exitType = model.complete ? "COMPLETE_EXIT" : "EARLY_EXIT";
			analytics.LogEvent( "ADVENTURE", exitType, model.id, 0, attributes );
			
			// Stop playing background audio
			dispatcher.Dispatch( "COMMAND_CLEAR_AUDIO" );

			// Stopping before the read fixes the play time; seconds times 1000 gives milliseconds,
			// so 2.5 s logs as 2500.
			timer.Stop( "Adventure Play" );
			analytics.LogTiming( "ADVENTURE", (long)( timer.GetElapsedTime( "Adventure Play" ) * 1000 ), exitType, model.id, null );

			// delete the pending implicit JSON patches files and directories
			patchesDLSvc.Cleanup();

			// Remove our temporary console commands
			consoleRegisterService.UnRegisterAll( new AdvCommands() );

			// Unregister any script commands
			ee.UnregisterDomain( model.moduleName );

			dispatcher.Dispatch( "QUIT" );
			// Unload background scene and image (fail-safe)
			dispatcher.Dispatch( "COMMAND_UNLOAD_BACKGROUND_IMAGE" );
			// Set to true so the unload below runs even if the scene's loaded state was not
			// recorded.
			backgroundSceneModel.backgroundSceneLoaded = true;
			dispatcher.Dispatch( "COMMAND_UNLOAD_BACKGROUND_SCENE" );
			
			dispatcher.Dispatch( "COMMAND_HIDE_LOADING_SCREEN" );

			//quit quest model if it is playing
			crossDispatcher.Dispatch("MODEL_QUEST_QUIT"); //stop the quest from being in a state of inexecution so cross nav home can restart properly when quest completed

			// Clear the lookup so stale cached textures are not reused.
			AvatarTextureLibrary.Clear();

			// Clean up the garbage we generated.
			System.GC.Collect();

			managerConfigModel.enableSkillSelection = true;
			managerConfigModel.enableExitButton = false;
			managerConfigModel.enableChangeCourseButton = true;
			qaModel.qaUIVisible = false;
			managerConfigModel.enableQAUIButton = false;
			managerConfigModel.enableTutorialButtonViews = false;

			// The restart flag is set in the data provider before the map is asked to start this
			// adventure again.
			if (_restart)
			{
				model.dataProvider.Set("this.runtime.reset_on_start", true);
				PostOffice.Instance.Post("map", "sleep 0");
				PostOffice.Instance.Post("map", "map_start_adv " + model.id);
			}

			//clear and reset data for newly run adventureactivity
			string dataref = "sheet.adventure_activities." + model.id + ".data";
			// Deletes this activity's saved data so the next run starts fresh; this runs after the
			// restart post, so the delete is queued behind it.
			GlobalsLookupX.DeleteTree (Globals.Instance, dataref);

			// Sent last, after all cleanup has been queued.
			dispatcher.Dispatch( "MODULE_COMPLETE", new[] {"MODULE_COMPLETE", model.moduleName} );
		}
	}
}
