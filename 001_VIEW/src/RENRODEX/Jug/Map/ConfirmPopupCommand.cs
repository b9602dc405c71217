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

		public void ShowSubscriptionWindow(string activity)
		{
			// Runs subscribe_popup so that after subscribing it executes map_confirm with the same
			// activity.
			VIEW.RENRODEX.Common.ShellExecuter.Instance.Execute("subscribe_popup map_confirm "+activity, null);
		}
	}
}
