namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	public class ConfirmPopupCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string activity;
		}

		[Inject] public IPopupFactoryService popupFactory { get; set; }
		[Inject] public IMapModel mapModel { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }


		public ConfirmPopupCommand()
		{
		}

		/// <summary>
		/// Opens the confirmation of the activity; an activity not available to the player goes
		/// to the subscription first.
		/// </summary>
		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			ActivityVO activity = AvailableActivity(objectivesModel, a.activity, ShowSubscriptionWindow);
			if (activity == null)
			{
				return;
			}
			// Played before: the activity before it on the map is complete (or there is none).
			int index = mapModel.adventures.IndexOf(a.activity);
			ActivityVO previous;
			bool previousPlayed = index <= 0 || !objectivesModel.activities.TryGetValue(mapModel.adventures[index - 1], out previous) || new ActivityState(previous).IsComplete();
			popupFactory.createAndAddPopup(MapStartCommand.CONFIRM_POPUP, new MapConfirmParams { activity = activity, previous_played = previousPlayed });
		}

		/// <summary>
		/// The activity of that id when it is available to the player; otherwise null, after
		/// showing the subscription. An unknown id is an error.
		/// </summary>
		public static ActivityVO AvailableActivity(IObjectivesModel objectivesModel, string id, System.Action<string> showSubscriptionWindow)
		{
			ActivityVO activity;
			if (!objectivesModel.activities.TryGetValue(id, out activity))
			{
				throw new ShellArgException("Unknown activity: " + id);
			}
			if (!(bool)activity.Available())
			{
				showSubscriptionWindow(id);
				return null;
			}
			return activity;
		}

		public void ShowSubscriptionWindow(string activity)
		{
			// Runs subscribe_popup so that after subscribing it executes map_confirm with the same
			// activity.
			VIEW.RENRODEX.Common.ShellExecuter.Instance.Execute("subscribe_popup map_confirm "+activity, null);
		}
	}
}
