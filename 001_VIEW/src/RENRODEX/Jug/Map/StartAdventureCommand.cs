namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_start_adv, posted by the adventure when it ends: advances the map from
	/// the adventure just played (map_advance false &lt;adventure&gt;).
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
			ShellExecuter.Instance.Execute("map_advance false " + a.adventure);
		}
	}
}
