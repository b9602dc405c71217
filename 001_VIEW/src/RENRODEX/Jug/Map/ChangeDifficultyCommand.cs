/*
 * Restarts the map at the first objective of the current skill level by dispatching
 * MapEvent.COMMAND_SET_OBJECTIVE with that ObjectiveVO.
 */
namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;
	using strange.extensions.command.impl;

	public class ChangeDifficultyCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }
		[Inject] public IConfigDataService configDataService { get; set; }
		[Inject] public IExpressionEngine ee { get; set; }

		public ChangeDifficultyCommand()
		{

		}

		/// <summary>
		/// Handle command.
		/// </summary>
		public override void Execute()
		{
			SkillLevelVO currentSkillLevel = this.gameConfigModel.skillLevel;
			// With no skill level set there is nothing to do. FTMSetupCommand clears the skill
			// level to null.
			if (currentSkillLevel == null)
			{
				return;
			}

			if (currentSkillLevel.objectives.Count == 0)
			{
				Debug.LogError("Skill level: " + currentSkillLevel.id + " has not objectives.");
				return;
			}
			

			// The map index is reset to 0, and the objective id at that position is looked up in
			// the objectives model.
			model.index = 0;

			string id = currentSkillLevel.objectives[model.index];
			ObjectiveVO obj = objectivesModel.objectives [id];

			dispatcher.Dispatch(MapEvent.COMMAND_SET_OBJECTIVE, obj);
		}
	}
}
