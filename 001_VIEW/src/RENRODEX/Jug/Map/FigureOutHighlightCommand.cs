/*
 * Shell command that takes no arguments and asks the map model to update its highlight.
 */
namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	public class FigureOutHighlightCommand : ShellCommand
	{
		[Inject] public IMapModel mapModel { get; set; }

		public FigureOutHighlightCommand()
		{
		}

		override public void ShellExec (string[] args)
		{
			this.mapModel.UpdateHighlight ();
		}
	}
}
