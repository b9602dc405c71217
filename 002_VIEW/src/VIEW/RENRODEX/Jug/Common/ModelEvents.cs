namespace VIEW.RENRODEX.Common.Jug
{
    /// <summary>
    /// The model change events under one name: the background scene's (BackgroundSceneEvent), the
    /// rhythm game's (RhythmModelEvents, whose values are repeated here so this class does not
    /// wait on the rhythm module), the objectives model's READY and the resource model's
    /// MODEL_RESOURCE_CHANGED.
    /// </summary>
    public class ModelEvents
    {
        public const string READY = VIEW.RENRODEX.Jug.Common.ObjectivesEvent.READY;
        public const string MODEL_RESOURCE_CHANGED = VIEW.RENRODEX.Jug.Common.ResourceVO.MODEL_RESOURCE_CHANGED;

        public const string MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED;
        public const string MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED;
        public const string MODEL_BACKGOUND_IMAGE_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_CHANGED;
        public const string MODEL_BACKGOUND_SCENE_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_SCENE_CHANGED;
        public const string MODEL_PATH_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_PATH_CHANGED;
        public const string VIEW_DESTORY_BACKGROUND_OBJECTS = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.VIEW_DESTORY_BACKGROUND_OBJECTS;

        public const string CURRENT_TARGET_CHANGED = "CURRENT_TARGET_CHANGED";
        public const string MUSIC_CHANGED = "MUSIC_CHANGED";
        public const string BEATS_CHANGED = "BEATS_CHANGED";
        public const string PITCH_CHANGED = "PITCH_CHANGED";
        public const string MUSIC_DUCKING_CHANGED = "MUSIC_DUCKING_CHANGED";
        public const string DIRECTION_MODE_CHANGED = "DIRECTION_MODE_CHANGED";
        public const string PLAYING_CHANGED = "PLAYING_CHANGED";
        public const string PAUSE_CHANGED = "PAUSE_CHANGED";
        public const string SHOW_HEALTH_BAR_CHANGED = "SHOW_HEALTH_BAR_CHANGED";
        public const string SHOW_MULTIPLIER_CHANGED = "SHOW_MULTIPLIER_CHANGED";
        public const string SHOW_SCORE_CHANGED = "SHOW_SCORE_CHANGED";
        public const string SHOW_SUBJECT_CHANGED = "SHOW_SUBJECT_CHANGED";
    }
}
