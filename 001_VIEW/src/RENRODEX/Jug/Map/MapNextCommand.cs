namespace VIEW.RENRODEX.Jug.Map
{
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// COMMAND_NEXT_MAP: shows the objective after the current one in the skill level; nothing at
	/// the last.
	/// </summary>
	public class MapNextCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void Execute()
		{
			MapStep.Go(model, objectivesModel, gameConfigModel, dispatcher, model.index + 1);
		}
	}

	/// <summary>
	/// Moves the map to the skill level's objective at an index, when there is one.
	/// </summary>
	internal static class MapStep
	{
		public static void Go(IMapModel model, IObjectivesModel objectivesModel, IGameConfigModel gameConfigModel, strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher, int index)
		{
			SkillLevelVO skillLevel = gameConfigModel.skillLevel;
			if (skillLevel == null || index < 0 || index >= skillLevel.objectives.Count)
			{
				return;
			}
			ObjectiveVO objective;
			if (!objectivesModel.objectives.TryGetValue(skillLevel.objectives[index], out objective))
			{
				UnityEngine.Debug.LogError("Skill level " + skillLevel.id + " names an unknown objective: " + skillLevel.objectives[index]);
				return;
			}
			model.index = index;
			dispatcher.Dispatch(MapEvent.COMMAND_SET_OBJECTIVE, objective);
		}
	}
}
