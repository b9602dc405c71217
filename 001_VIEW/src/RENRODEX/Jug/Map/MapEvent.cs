namespace VIEW.RENRODEX.Jug.Map
{
	/// <summary>
	/// Event names of the map context: the commands MapContext binds and the events its mediators
	/// listen to.
	/// </summary>
	public static class MapEvent
	{
		public const string COMMAND_QUIT = "COMMAND_QUIT";
		public const string COMMAND_INIT = "COMMAND_INIT";
		/// <summary>
		/// Data: the ObjectiveVO whose map is shown.
		/// </summary>
		public const string COMMAND_SET_OBJECTIVE = "COMMAND_SET_OBJECTIVE";
		public const string COMMAND_NEXT_MAP = "COMMAND_NEXT_MAP";
		public const string COMMAND_PREV_MAP = "COMMAND_PREV_MAP";
		public const string COMMAND_CHANGE_DIFFICULTY = "COMMAND_CHANGE_DIFFICULTY";
		/// <summary>
		/// Data: the activity id.
		/// </summary>
		public const string COMMAND_LAUNCH_ADVENTURE = "COMMAND_LAUNCH_ADVENTURE";

		/// <summary>
		/// Data: the activity id to scroll to, smoothly (FOCUS) or at once (FOCUS_INSTANT).
		/// </summary>
		public const string FOCUS = "FOCUS";
		public const string FOCUS_INSTANT = "FOCUS_INSTANT";
		/// <summary>
		/// Data: string[] { previous activity id, next activity id }.
		/// </summary>
		public const string TRANSITION = "TRANSITION";
	}
}
