/*
 * Declares the string event keys used by the background-scene classes. Each value equals its
 * constant's name, so dispatchers and listeners must use these constants rather than retyped text.
 */
namespace VIEW.RENRODEX.Jug.Common{
	public class BackgroundSceneEvent
	{
		/// <summary>
		/// The six MODEL_ keys for color visibility, image visibility, image, scene, path and
		/// effects are dispatched by BackgroundSceneModel's setters after the new value is stored.
		/// </summary>
		public const string MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED = "MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED";
		public const string MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED = "MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED";

		public const string MODEL_BACKGOUND_IMAGE_CHANGED = "MODEL_BACKGOUND_IMAGE_CHANGED";
		public const string MODEL_BACKGOUND_SCENE_CHANGED = "MODEL_BACKGOUND_SCENE_CHANGED";

		public const string MODEL_BACKGROUND_READY = "MODEL_BACKGROUND_READY"; 

        public const string COMMAND_DOWNLOAD_BACKGROUND_IMAGE = "COMMAND_DOWNLOAD_BACKGROUND_IMAGE";
        public const string COMMAND_FIND_BACKGROUND_CAMERA_PATH = "COMMAND_FIND_BACKGROUND_CAMERA_PATH";
        public const string COMMAND_FIND_BACKGROUND_EFFECTS = "COMMAND_FIND_BACKGROUND_EFFECTS";

        public const string MODEL_PATH_CHANGED = "MODEL_PATH_CHANGED";
        public const string MODEL_EFFECTS_CHANGED = "MODEL_EFFECTS_CHANGED";

		public const string COMMAND_SETUP_BACKGROUND_SCENE = "COMMAND_SETUP_BACKGROUND_SCENE";
		public const string COMMAND_DOWNLOAD_BACKGROUND_SCENE = "COMMAND_DOWNLOAD_BACKGROUND_SCENE";
		public const string COMMAND_UNLOAD_BACKGROUND_SCENE = "COMMAND_UNLOAD_BACKGROUND_SCENE";
		public const string COMMAND_UNLOAD_BACKGROUND_IMAGE = "COMMAND_UNLOAD_BACKGROUND_IMAGE";

        public const string VIEW_DESTORY_BACKGROUND_OBJECTS = "VIEW_DESTORY_BACKGROUND_OBJECTS";

        public BackgroundSceneEvent ()
		{
		}
	}

}
