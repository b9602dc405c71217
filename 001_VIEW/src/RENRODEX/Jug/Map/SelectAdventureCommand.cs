namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_select: scrolls the map to an adventure and opens its confirmation
	/// (map_confirm).
	/// </summary>
	public class SelectAdventureCommand : ShellCommand
	{
		class MyArgs
		{
			[ShellArg(1)]
			public string adventure;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			dispatcher.Dispatch(MapEvent.FOCUS, a.adventure);
			ShellExecuter.Instance.Execute("map_confirm " + a.adventure);
		}
	}
}
