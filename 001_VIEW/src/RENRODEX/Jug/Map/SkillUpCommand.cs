namespace VIEW.RENRODEX.Jug.Map
{
	using System.Collections.Generic;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// Console command map_skill_up: the player's skill level becomes the sheet's next one; the
	/// map follows through SKILL_CHANGED. Nothing at the last level.
	/// </summary>
	public class SkillUpCommand : ShellCommand
	{
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void ShellExec(string[] args)
		{
			SkillStep.Go(gameConfigModel, 1);
		}
	}

	/// <summary>
	/// Moves the player's skill level by a number of places in the sheet's list.
	/// </summary>
	internal static class SkillStep
	{
		public static void Go(IGameConfigModel gameConfigModel, int step)
		{
			List<SkillLevelVO> levels = gameConfigModel.skillLevels;
			if (levels == null || levels.Count == 0)
			{
				throw new ShellCommand.ShellArgException("There are no skill levels");
			}
			int index = levels.IndexOf(gameConfigModel.skillLevel) + step;
			if (index < 0 || index >= levels.Count)
			{
				UnityEngine.Debug.Log("Skill level stays " + (gameConfigModel.skillLevel == null ? "unset" : gameConfigModel.skillLevel.id));
				return;
			}
			UnityEngine.Debug.Log("Skill level: " + levels[index].id);
			gameConfigModel.skillLevel = levels[index];
		}
	}
}
