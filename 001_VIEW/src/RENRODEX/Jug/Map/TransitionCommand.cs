namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_transition: plays the effect that flies from one activity's button to
	/// the next one's.
	/// </summary>
	public class TransitionCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string from;

			[ShellArg(2)]
			public string to;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			dispatcher.Dispatch(MapEvent.TRANSITION, new string[] { a.from, a.to });
		}
	}
}
