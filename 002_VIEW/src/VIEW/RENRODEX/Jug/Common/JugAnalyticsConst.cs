/*
 * Holds analytics string constants, grouped into nested classes by the role a value plays in an
 * event: category, action, label or custom field. MailListCommand, for example, logs Category.MAP
 * together with GameAction.MAILING_LIST.
 */
namespace VIEW.RENRODEX.Jug.Common
{
	public class JugAnalyticsConst
	{
		// String categories
		//
		public class Category
		{
			/// <summary>
			/// Each value here equals its constant's name, so the logged text and the identifier
			/// read the same.
			/// </summary>
			public const string ADVENTURE = "ADVENTURE";
			public const string RHYTHM = "RHYTHM";
			public const string SETTINGS = "SETTINGS";
			public const string MAP = "MAP";
			public const string GOAL = "GOAL";
			public const string GOAL_STEP = "GOAL_STEP";
			public const string VOICE = "VOICE";
		}
		
		/// <summary>
		/// Passed as the action argument of IAnalyticsService.LogEvent, between the category and
		/// the label.
		/// </summary>
		public class GameAction
		{
			public const string LOAD_START = "LOAD_START";
			public const string LOAD_COMPLETE = "LOAD_COMPLETE";
			public const string PLAY_START = "PLAY_START";
			public const string REPLAY_START = "REPLAY_START";
			public const string PLAY_COMPLETE = "PLAY_COMPLETE";
			public const string COMPLETE_EXIT = "COMPLETE_EXIT";
			public const string EARLY_EXIT = "EARLY_EXIT";
			public const string FPS = "FPS";
			public const string LOW_FPS = "LOW_FPS";
			public const string START_PROMPT = "START_PROMPT";
			public const string CLICK_OUT = "CLICK_OUT";
			public const string CLICK_IN = "CLICK_IN";
			public const string RECORDING_START = "RECORDING_START";
			public const string RECORDING_ERROR = "RECORDING_ERROR";
			public const string RECORDING_CORRECT = "RECORDING_CORRECT";
			public const string RECORDING_WRONG = "RECORDING_WRONG";
			public const string CONDITIONAL = "CONDITIONAL"; // setting conditional events on the game/session
			public const string CHALLENGE_ISSUED = "CHALLENGE_ISSUED"; // issued by players, #label#=challengeTo
			public const string MAILING_LIST = "MAILING_LIST";
		}

		public class SettingsAction
		{
			public const string TOGGLE = "TOGGLE";
			public const string CHANGE = "CHANGE";
			public const string EXIT = "EXIT";
		}

		public class SettingsLabel
		{
			public const string VOICE = "VOICE";
			public const string SFX = "SFX";
			/// <summary>
			/// This is the only value in lower case, so "gender" does not match its identifier.
			/// </summary>
			public const string GENDER = "gender";
			public const string SKILL = "SKILL";
		}

		public class Custom
		{
			public const string ACTIVITY_ID = "ACTIVITY_ID";
			public const string MOD_ID = "MOD_ID";
			public const string CLIENT_ID = "CLIENT_ID";
			public const string SESSION_ID = "SESSION_ID";
			public const string HIT_TIMESTAMP = "HIT_TIMESTAMP";
		}	
		
	
		public class VoiceAction
		{
			public const string ERROR = "ERROR";
		}
	}
}
