namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// Console command map_coming_soon; takes the activity as argument 1.
	/// </summary>
	public class ComingSoonPopupCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string activity;
		}

		[Inject] public IPopupFactoryService popupFactory { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }

		public ComingSoonPopupCommand()
		{
		}

		/// <summary>
		/// Opens the coming-soon popup with the activity (null when the sheet does not have it yet).
		/// </summary>
		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			ActivityVO activity;
			objectivesModel.activities.TryGetValue(a.activity, out activity);
			popupFactory.createAndAddPopup(MapStartCommand.COMING_SOON_POPUP, activity);
		}
	}
}
