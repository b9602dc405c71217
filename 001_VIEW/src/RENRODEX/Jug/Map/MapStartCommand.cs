namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using strange.extensions.command.impl;
	using strange.extensions.context.api;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// START of the map (once): registers the module, whose quit is COMMAND_QUIT, its console
	/// commands (MapCommands) and its popups, then sets the map up (COMMAND_INIT) as soon as the
	/// objectives are ready, loading them if nobody has.
	/// </summary>
	public class MapStartCommand : EventCommand
	{
		public const string CONFIRM_POPUP = "MapConfirmWindow";
		public const string COMING_SOON_POPUP = "ComingSoonWindow";

		[Inject(ContextKeys.CONTEXT_VIEW)] public GameObject contextView { get; set; }
		[Inject] public IMapModel model { get; set; }
		[Inject] public IModuleManagerService moduleManagerService { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IPopupFactoryService popupFactory { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }

		public override void Execute()
		{
			Debug.Log("Starting " + model.moduleName);
			moduleManagerService.Add(model.moduleName, contextView, dispatcher, MapEvent.COMMAND_QUIT);
			consoleRegisterService.RegisterAll(new MapCommands());

			popupFactory.RegisterResource(CONFIRM_POPUP);
			popupFactory.RegisterResource(COMING_SOON_POPUP);
			popupFactory.RegisterResource("AdvConfirmCancelWindow");
			// What the map resumes from (AdvanceCommand, MapModel.UpdateHighlight), kept across restarts.
			PersistenceShim.Instance.Persist("progress.effects.lastPlayed");
			PersistenceShim.Instance.Persist("progress.effects.highlighted");

			if (objectivesModel.ready)
			{
				dispatcher.Dispatch(MapEvent.COMMAND_INIT);
				return;
			}

			Retain();
			objectivesModel.dispatcher.AddListener(ObjectivesEvent.READY, OnReady);
			if (!objectivesModel.loading)
			{
				objectivesModel.LoadSheet();
			}
		}

		private void OnReady()
		{
			objectivesModel.dispatcher.RemoveListener(ObjectivesEvent.READY, OnReady);
			dispatcher.Dispatch(MapEvent.COMMAND_INIT);
			Release();
		}
	}
}
