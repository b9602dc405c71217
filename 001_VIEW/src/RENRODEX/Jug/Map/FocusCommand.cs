namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_focus: scrolls the map to an activity's button, smoothly or, when
	/// argument 2 is true, at once.
	/// </summary>
	public class FocusCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string activity;

			[ShellArg(2)]
			public bool instant = false;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			dispatcher.Dispatch(a.instant ? MapEvent.FOCUS_INSTANT : MapEvent.FOCUS, a.activity);
		}
	}
}
