namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// COMMAND_LAUNCH_ADVENTURE (data: activity id): hands the activity to the mini-game data and
	/// starts the Adventure module, with the activity's loading image and hint on the loading
	/// screen.
	/// </summary>
	public class LaunchAdventureCommand : EventCommand
	{
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IMiniGameDataModel miniGameDataModel { get; set; }

		public override void Execute()
		{
			string id = evt.data as string;
			ActivityVO activity;
			if (string.IsNullOrEmpty(id) || !objectivesModel.activities.TryGetValue(id, out activity))
			{
				Debug.LogError("Cannot launch unknown adventure: " + id);
				return;
			}

			Debug.Log("Launching adventure " + id);
			miniGameDataModel.activity = id;
			miniGameDataModel.label = id;
			miniGameDataModel.backgroundURL = activity.loadingImage;

			dispatcher.Dispatch("COMMAND_START_MODULE", new string[] { "COMMAND_START_MODULE", "Adventure", activity.loadingImage, activity.loadingHint });
		}
	}
}
