namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// COMMAND_INIT, once the objectives are ready: takes the loading screen down, shows the map of
	/// the current objective of the player's skill level (the sheet's first skill level when none
	/// is chosen yet) and works out the highlight.
	/// </summary>
	public class MapInitCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void Execute()
		{
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");

			SkillLevelVO skillLevel = gameConfigModel.skillLevel;
			if (skillLevel == null && gameConfigModel.skillLevels != null && gameConfigModel.skillLevels.Count > 0)
			{
				Debug.LogWarning("No skill level chosen; the map starts at " + gameConfigModel.skillLevels[0].id);
				gameConfigModel.skillLevel = gameConfigModel.skillLevels[0];
				skillLevel = gameConfigModel.skillLevel;
			}

			if (skillLevel == null || skillLevel.objectives.Count == 0)
			{
				Debug.LogError("The map has no skill level with objectives to show");
			}
			else
			{
				if (model.index < 0 || model.index >= skillLevel.objectives.Count)
				{
					model.index = 0;
				}
				ObjectiveVO objective;
				if (objectivesModel.objectives.TryGetValue(skillLevel.objectives[model.index], out objective))
				{
					dispatcher.Dispatch(MapEvent.COMMAND_SET_OBJECTIVE, objective);
					model.UpdateHighlight();
				}
				else
				{
					Debug.LogError("Skill level " + skillLevel.id + " names an unknown objective: " + skillLevel.objectives[model.index]);
				}
			}
		}
	}
}
