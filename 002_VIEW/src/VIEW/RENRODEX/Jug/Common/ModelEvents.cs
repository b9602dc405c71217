/*
 * Gives the model change event names one namespace to share: each member is a const copy of the
 * event's own constant, so it is the same string value. A listener added under either name
 * therefore gets the same dispatches.
 */
namespace VIEW.RENRODEX.Common.Jug
{
    /// <summary>
    /// The model change events under one name: the background scene's (BackgroundSceneEvent), the
    /// objectives model's READY and the resource model's MODEL_RESOURCE_CHANGED.
    /// </summary>
    public class ModelEvents
    {
        public const string READY = VIEW.RENRODEX.Jug.Common.ObjectivesEvent.READY;
        public const string MODEL_RESOURCE_CHANGED = VIEW.RENRODEX.Jug.Common.ResourceVO.MODEL_RESOURCE_CHANGED;

        /// <summary>
        /// Copies of the background scene's event names, spelling included, so the values match
        /// whatever the background scene dispatches under its own constants.
        /// </summary>
        public const string MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED;
        public const string MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED;
        public const string MODEL_BACKGOUND_IMAGE_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_IMAGE_CHANGED;
        public const string MODEL_BACKGOUND_SCENE_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_BACKGOUND_SCENE_CHANGED;
        public const string MODEL_PATH_CHANGED = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.MODEL_PATH_CHANGED;
        public const string VIEW_DESTORY_BACKGROUND_OBJECTS = VIEW.RENRODEX.Jug.Common.BackgroundSceneEvent.VIEW_DESTORY_BACKGROUND_OBJECTS;
    }
}
