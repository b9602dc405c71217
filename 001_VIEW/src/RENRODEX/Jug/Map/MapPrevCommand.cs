namespace VIEW.RENRODEX.Jug.Map
{
	using strange.extensions.command.impl;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// COMMAND_PREV_MAP: shows the objective before the current one in the skill level; nothing at
	/// the first.
	/// </summary>
	public class MapPrevCommand : EventCommand
	{
		[Inject] public IMapModel model { get; set; }
		[Inject] public IObjectivesModel objectivesModel { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void Execute()
		{
			MapStep.Go(model, objectivesModel, gameConfigModel, dispatcher, model.index - 1);
		}
	}
}
