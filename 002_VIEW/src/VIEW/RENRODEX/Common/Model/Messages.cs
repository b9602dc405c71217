namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Message names sent by the models and views (on a model's dispatcher or the global
    /// Dispatcher) with the same text as the names their senders dispatch.
    /// </summary>
    public class Messages
    {
        public const string SUBTITLE_CHANGED = "SUBTITLE_CHANGED";
        public const string SHOW_REPLAY_CHANGED = "SHOW_REPLAY_CHANGED";
        public const string CAMERA_CENTER_CHANGED = "CAMERA_CENTER_CHANGED";
        public const string SELECTION_CHANGED = "SELECTION_CHANGED";
        public const string PLAY_LAST_AUDIO = "PLAY_LAST_AUDIO";
        public const string SHOW_TOUCH_TAG = "SHOW_TOUCH_TAG";
        public const string HIDE_TOUCH_TAG = "HIDE_TOUCH_TAG";
    }
}
