/*
 * String event names for the quest module. MODEL_QUEST_STEP_COMPLETED goes out on the
 * cross-context dispatcher with the step as data. The two VISIBLE_CHANGED events come from the
 * QuestModel setters, and MODEL_QUEST_UPDATE follows grants and newly opened steps.
 */
namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestEvent
	{
		public const string QUEST_STATUS_UI_VISIBLE_CHANGED = "QUEST_STATUS_UI_VISIBLE_CHANGED";
		public const string QUEST_ICON_UI_VISIBLE_CHANGED = "QUEST_ICON_UI_VISIBLE_CHANGED";
		public const string MODEL_QUEST_STEP_COMPLETED = "MODEL_QUEST_STEP_COMPLETED";
		public const string MODEL_QUEST_COMPLETED = "MODEL_QUEST_COMPLETED";
		public const string MODEL_QUEST_UPDATE = "MODEL_QUEST_UPDATE";
		public const string QUEST_PROGRESS_VIEWED = "QUEST_PROGRESS_VIEWED";
		public const string QUEST_START_STEP_ACTIVITY = "QUEST_START_STEP_ACTIVITY";
		public const string MODEL_QUEST_QUIT = "MODEL_QUEST_QUIT";
		public const string COMMAND_SET_QUEST_STATUS_VISIBLE = "COMMAND_SET_QUEST_STATUS_VISIBLE";
		public const string COMMAND_SET_QUEST_ICON_VISIBLE = "COMMAND_SET_QUEST_ICON_VISIBLE";
	}
}
