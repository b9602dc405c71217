/*
 * Shell command that sets the global touch-tag flag from its first argument. When the flag turns
 * from off to on it logs an analytics screen view. Enabling also resets the state to "w", and
 * disabling moves the tutorial back from TAP_TAG to GUIDING.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common.Progress.Tutorials;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Enable/Disable the TouchTags
	/// </summary>
	public class TouchTagEnable : ShellCommand
	{
		[Inject]
		public IAdvAnalyticsService analytics { get; set; }

		/// <summary>
		/// ShellArg(0) binds the first shell argument to enabled when ArgParse fills this class.
		/// </summary>
		class MyArgs
		{
			[ShellArg(0)]
			public bool enabled;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs p = ArgParse<MyArgs>(args);

			//Was NOT enabled    AND new Value is enabled
			bool touchTagEnabled = Globals.Instance.Get<bool>("runtime.touchtag.enabled");
			// The old value is read before it is overwritten so only a real off-to-on change is
			// logged. Enabling an already enabled flag logs nothing.
			if (!touchTagEnabled && p.enabled)
			{
				LogAnalytics();
			}

			Globals.Instance.Set("runtime.touchtag.enabled", p.enabled);

			if (p.enabled == true)
			{
				Globals.Instance.Set("runtime.touchtag.state", "w");
			}
			else
			{
				// Only the TAP_TAG tutorial step is rewound; any other tutorial state is left
				// alone.
				if (Globals.Instance.Get<TagTutorialStates>("progress.tutorial.touch_tag") == TagTutorialStates.TAP_TAG)
				{
					Globals.Instance.Set("progress.tutorial.touch_tag", TagTutorialStates.GUIDING);
				}
			}
		}

		void LogAnalytics()
		{
			analytics.LogScreen("TouchTags", null);
		}

	}
}
