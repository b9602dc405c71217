namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_start_adv, posted by the adventure when it restarts: launches the
	/// adventure again (COMMAND_LAUNCH_ADVENTURE).
	/// </summary>
	public class StartAdventureCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string adventure;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			dispatcher.Dispatch("COMMAND_LAUNCH_ADVENTURE", a.adventure);
		}
	}
}
