namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// Console command map_skill_down: the player's skill level becomes the sheet's previous one;
	/// the map follows through SKILL_CHANGED. Nothing at the first level.
	/// </summary>
	public class SkillDownCommand : ShellCommand
	{
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void ShellExec(string[] args)
		{
			SkillStep.Go(gameConfigModel, -1);
		}
	}
}
