/*
 * Shell command that starts a pronunciation activity through start_pronun once
 * ConfirmPopupCommand.AvailableActivity accepts it. An activity the player cannot access opens the
 * subscription popup instead.
 */
namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	public class ConfirmPronunciationCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string activity;
		}

		[Inject] public IPopupFactoryService popupFactory { get; set; }
		[Inject] public IMapModel mapModel { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }


		public ConfirmPronunciationCommand()
		{
		}

		/// <summary>
		/// Starts the pronunciation activity (start_pronun); one not available to the player goes
		/// to the subscription first.
		/// </summary>
		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			// An unknown id makes AvailableActivity throw ShellArgException before anything is
			// run.
			if (ConfirmPopupCommand.AvailableActivity(objectivesModel, a.activity, ShowSubscriptionWindow) == null)
			{
				return;
			}
			VIEW.RENRODEX.Common.ShellExecuter.Instance.Execute("start_pronun " + a.activity, null);
		}

		public void ShowSubscriptionWindow(string activity)
		{
			// The subscription popup gets the follow-up command as text, for example
			// subscribe_popup map_pronun a1.
			VIEW.RENRODEX.Common.ShellExecuter.Instance.Execute("subscribe_popup map_pronun "+activity, null);
		}
	}
}
