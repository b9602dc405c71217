/*
 * Holds the event names used by loader commands as string constants, each equal to its own field
 * name, so code can dispatch or listen with LoaderEvent members instead of literals. DevCommands
 * stores many of them in fields named for console commands, for example COMMAND_DEV_ANALYTICS
 * under analytics and COMMAND_SET_FPS under set_fps. COMMAND_LINE_START_MODULE is a different name
 * from the COMMAND_START_MODULE that CmdLineStartModuleCommand dispatches.
 */
namespace VIEW.RENRODEX.Jug.Loader {
    public class LoaderEvent {

        public const string COMMAND_TOGGLE_LOG_WINDOW = "COMMAND_TOGGLE_LOG_WINDOW";
        public const string COMMAND_TOGGLE_CONSOLE = "COMMAND_TOGGLE_CONSOLE";
        public const string COMMAND_TOGGLE_STATS = "COMMAND_TOGGLE_STATS";
        public const string COMMAND_LINE_START_MODULE = "COMMAND_LINE_START_MODULE";
        public const string COMMAND_DEV_ANALYTICS = "COMMAND_DEV_ANALYTICS";
        public const string COMMAND_RUNJS = "COMMAND_RUNJS";
        public const string COMMAND_DOWNLOAD_RELATIVE_PATHED_ASSET = "COMMAND_DOWNLOAD_RELATIVE_PATHED_ASSET";
        public const string COMMAND_DOWNLOAD_AUDIO_ASSET = "COMMAND_DOWNLOAD_AUDIO_ASSET";
        public const string COMMAND_DOWNLOAD_RELATIVE_CACHED_ASSET = "COMMAND_DOWNLOAD_RELATIVE_CACHED_ASSET";
        public const string COMMAND_DOWNLOAD_JSON_PATCH_SET = "COMMAND_DOWNLOAD_JSON_PATCH_SET";
        public const string COMMAND_DOWNLOAD_RELATIVE_SHEET = "COMMAND_DOWNLOAD_RELATIVE_SHEET";
        public const string COMMAND_TEST_EVENT_TIMER = "COMMAND_TEST_EVENT_TIMER";
        public const string COMMAND_SET_FPS = "COMMAND_SET_FPS";
        public const string COMMAND_DUMP_TIMER = "COMMAND_DUMP_TIMER";
        public const string COMMAND_CLEAR_CACHE = "COMMAND_CLEAR_CACHE";
        public const string COMMAND_CACHE_SIZE = "COMMAND_CACHE_SIZE";
        public const string COMMAND_CLEANUP_LEVEL_RESOURCES = "COMMAND_CLEANUP_LEVEL_RESOURCES";
        public const string COMMAND_RESET_SAVE = "COMMAND_RESET_SAVE";
        /// <summary>
        /// The name matches ConfirmSuggestUpdateCommand, which sets suggestUpdateConfirmed on the
        /// loader model.
        /// </summary>
        public const string COMMAND_CONFIRM_SUGGEST_UPDATE = "COMMAND_CONFIRM_SUGGEST_UPDATE";
        public const string COMMAND_OPEN_UPDATE_PAGE = "COMMAND_OPEN_UPDATE_PAGE";
        public const string COMMAND_RESUME = "COMMAND_RESUME";
        public const string COMMAND_PAUSE = "COMMAND_PAUSE";
        /// <summary>
        /// REMOTE_DATA_READY is the only name here without the COMMAND_ prefix.
        /// </summary>
        public const string REMOTE_DATA_READY = "REMOTE_DATA_READY";
        public const string COMMAND_REPORT_LONG_LOAD = "COMMAND_REPORT_LONG_LOAD";
    }
}
