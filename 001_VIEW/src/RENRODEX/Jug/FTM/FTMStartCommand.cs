/*
 * Start command of the first time menu context. It registers the module, the ConfirmWindow popup
 * resource and the menu's console commands. It then dispatches the menu setup event as soon as
 * objectives are ready, waiting for the objectives model's READY event when they are not.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	using VIEW.RENRODEX.Common;
	using UnityEngine;
	using strange.extensions.command.impl;
	using strange.extensions.context.api;
	using VIEW.RENRODEX.Jug.Common;
	using VIEW.RENRODEX.VoiceRecognition;
	
	public class FTMStartCommand : EventCommand
	{
		public FTMStartCommand ()
		{
		}
		
		[Inject (ContextKeys.CONTEXT_VIEW)] public GameObject contextView { get; set; }
		[Inject] public IFTMModel model { get; set; }
		[Inject] public IModuleManagerService moduleManagerService { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IPopupFactoryService popupFactoryService { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }

		public override void Execute()
		{
			// The module manager receives this context's dispatcher together with
			// FTMEvent.COMMAND_QUIT.
			moduleManagerService.Add(model.moduleName, contextView, this.dispatcher, FTMEvent.COMMAND_QUIT);
			Debug.Log("Starting FirstTimeMenu");
			popupFactoryService.RegisterResource("ConfirmWindow");

			//Always sets the context to main directory.
			model.courseId = "en";

			consoleRegisterService.RegisterAll (new FTMCommands ());

			if(objectivesModel.ready)
			{
				dispatcher.Dispatch(FTMEvent.COMMAND_SETUP_MENU);
			}
			else
			{
				this.Retain ();
				objectivesModel.dispatcher.AddListener (ObjectivesEvent.READY, Finish);
				// A sheet load starts only when none is already running, so a load in progress is
				// not started again.
				if (!objectivesModel.loading)
				{
					objectivesModel.LoadSheet ();
				}
			}

			Cobalt.Instance.Pick();
		}

		private void Finish()
		{
			// A READY event that arrives while ready is still false is ignored. The listener and
			// the Retain both stay in place for a later READY.
			if (!objectivesModel.ready)
			{
				Debug.LogWarning ("OBJECTIVES: Start Received ready event when ready is false.");
				return;
			}
			objectivesModel.dispatcher.RemoveListener (ObjectivesEvent.READY, Finish);
			dispatcher.Dispatch (FTMEvent.COMMAND_SETUP_MENU);
			this.Release ();
		}
	}
}
