namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// The rhythm game's events under one name: the command and view events of RhythmEvent (inherited)
	/// and the model change events of RhythmModelEvents.
	/// </summary>
	public class RhythmGameEvents : RhythmEvent
	{
		public const string CURRENT_TARGET_CHANGED = RhythmModelEvents.CURRENT_TARGET_CHANGED;
		public const string PITCH_CHANGED = RhythmModelEvents.PITCH_CHANGED;
		public const string MUSIC_DUCKING_CHANGED = RhythmModelEvents.MUSIC_DUCKING_CHANGED;
		public const string PLAYING_CHANGED = RhythmModelEvents.PLAYING_CHANGED;
		public const string PAUSE_CHANGED = RhythmModelEvents.PAUSE_CHANGED;
		public const string SHOW_HEALTH_BAR_CHANGED = RhythmModelEvents.SHOW_HEALTH_BAR_CHANGED;
		public const string SHOW_MULTIPLIER_CHANGED = RhythmModelEvents.SHOW_MULTIPLIER_CHANGED;
	}
}
