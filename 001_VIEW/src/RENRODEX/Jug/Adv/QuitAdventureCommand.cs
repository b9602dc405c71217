/*
 * Shell command that reads a restart flag through `ArgParse` and dispatches COMMAND_QUIT with that
 * flag as text.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class QuitAdventureCommand : ShellCommand
	{
		public class MyArgs
		{
			[ShellArg(1)] public bool restart;
		}
		
		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			dispatcher.Dispatch("COMMAND_QUIT", a.restart.ToString());
		}
	}
}
