/*
 * Shell command that sets the tutorial service's blockClicks flag from the bool argument bound to
 * position 1 by ArgParse.
 */
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
	public class BlockInput : ShellCommand {

		[Inject]
		public ITutorialService tutorialService {get;set;}

		private string name;

		public override void ShellExec(string[] args) {
			var my = ArgParse<MyArgs>(args);
			tutorialService.blockClicks = my.block;
		}

		public class MyArgs {
			[ShellArg(1)]
			public bool block;
		}

	}
}
