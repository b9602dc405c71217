/*
 * Dispatches COMMAND_LOG_FATAL with a fixed test message, the model's id, and the active mod,
 * which is "NORMAL" when the model has no activity state.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class TestLogFatalCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		override public void Execute()
		{
			string activityMod = "NORMAL";
			if (model.activityState != null)
			{
				activityMod = model.activityState.GetActiveMod();
			}

			string activityID = "UNKNOWN";
			activityID = model.id;

			dispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams()
			{
				DebugMessage = "Testing logFatal.  This is only a test.",
				AdventureModType = activityMod,
				AdventureActivityID = activityID
			});
		}
	}
}
