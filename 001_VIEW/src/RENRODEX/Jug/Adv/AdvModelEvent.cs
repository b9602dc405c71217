/*
 * Declares string names for adventure model change events: subtitle, camera centre, audio, replay
 * display and goal indicator display.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdvModelEvent
    {
        public const string SUBTITLE_CHANGED = "SUBTITLE_CHANGED";
        public const string CAMERA_CENTER_CHANGED = "CAMERA_CENTER_CHANGED";
        public const string AUDIO_CHANGED = "AUDIO_CHANGED";
        public const string SHOW_REPLAY_CHANGED = "SHOW_REPLAY_CHANGED";
        public const string SHOW_GOAL_INDICATORS_CHANGED = "SHOW_GOAL_INDICATORS_CHANGED";
    }
}
