namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;

	/// <summary>
	/// Console command map_select_pronun: takes an adventure id and selects the pronunciation node
	/// that follows it ("&lt;adventure&gt;_pronun"): scrolls to it and runs map_pronun for it.
	/// </summary>
	public class SelectPronunciationCommand : ShellCommand
	{
		public const string SUFFIX = "_pronun";

		class MyArgs
		{
			[ShellArg(1)]
			public string adventure;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			string node = a.adventure + SUFFIX;
			dispatcher.Dispatch(MapEvent.FOCUS, node);
			ShellExecuter.Instance.Execute("map_pronun " + node);
		}
	}
}
