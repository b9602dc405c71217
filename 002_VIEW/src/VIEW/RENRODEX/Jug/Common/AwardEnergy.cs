/*
 * Shell command that parses its first argument as an integer count and awards that much energy
 * through the resource model.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class AwardEnergy : ShellCommand
	{
		[Inject]
		public IResourceModel resourceModel { get; set; }

		override
		public void ShellExec (string[] args)
		{
			MyArgs myArgs = ShellCommand.ArgParse<MyArgs>(args);
			resourceModel.Energy.award(myArgs.count);
		}

		public class MyArgs
		{
			[ShellArg(1)] public int count;
		}
	}
}
