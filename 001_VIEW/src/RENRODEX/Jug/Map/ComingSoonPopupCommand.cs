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
	}
}
