namespace VIEW.RENRODEX.Jug.Map
{
	using System.Collections.Generic;
	using UnityEngine;
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// COMMAND_SET_OBJECTIVE (data: ObjectiveVO): the map shows that objective. The objective's id
	/// names the map prefab, its activities are the map's adventures, and the index follows the
	/// objective's place in the current skill level.
	/// </summary>
	public class MapSetMapCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void Execute()
		{
			ObjectiveVO objective = evt.data as ObjectiveVO;
			if (objective == null)
			{
				Debug.LogError("COMMAND_SET_OBJECTIVE needs an ObjectiveVO");
				return;
			}

			SkillLevelVO skillLevel = gameConfigModel.skillLevel;
			if (skillLevel != null)
			{
				int index = skillLevel.objectives.IndexOf(objective.id);
				if (index >= 0)
				{
					model.index = index;
				}
			}

			List<string> adventures = new List<string>();
			foreach (ActivityVO activity in objective.activities)
			{
				adventures.Add(activity.id);
			}
			model.SetAdventures(adventures);
			model.map = objective.id;
		}
	}
}
