/*
 * Defines the string event names for module lifecycle notices and for commands that start and
 * focus modules, drive the loading screen, set up logging, persistence and analytics, read and
 * write saves, and show the retry popup. The value of each constant equals its name.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
    public class RENRODEXEvent {
        /// <summary>
        /// StartModuleCommand dispatches this with the scene name once the additive scene load has
        /// finished.
        /// </summary>
        public const string MODULE_LOADED = "MODULE_LOADED";
        public const string MODULE_COMPLETE = "MODULE_COMPLETE";

        // C o m m a n d s
        public const string COMMAND_START_MODULE = "COMMAND_START_MODULE";
        public const string COMMAND_FOCUS_MODULE = "COMMAND_FOCUS_MODULE";

        /// <summary>
        /// StartModuleCommand dispatches this with a ShowLoadingScreenParams whose key is the
        /// lowercased module name.
        /// </summary>
        public const string COMMAND_SHOW_LOADING_SCREEN = "COMMAND_SHOW_LOADING_SCREEN";
        public const string COMMAND_HIDE_LOADING_SCREEN = "COMMAND_HIDE_LOADING_SCREEN";

        public const string COMMAND_GATHER_GAMEOBJECTS = "COMMAND_GATHER_GAMEOBJECTS";

        public const string COMMAND_SETUP_REMOTE_LOGGING = "COMMAND_SETUP_REMOTE_LOGGING";
        public const string COMMAND_SETUP_PERSISTENCE = "COMMAND_SETUP_PERSISTENCE";
        public const string COMMAND_SETUP_ANALYTICS = "COMMAND_SETUP_ANALYTICS";
        public const string COMMAND_ANALYTICS = "COMMAND_ANALYTICS";

        public const string COMMAND_LOG_FATAL = "COMMAND_LOG_FATAL";

        public const string COMMAND_UNLOCK_ALL = "COMMAND_UNLOCK_ALL";
        public const string COMMAND_GET_SAVE = "COMMAND_GET_SAVE";
        public const string COMMAND_SET_SAVE = "COMMAND_SET_SAVE";

        public const string COMMAND_VARIATION_SANITY = "COMMAND_VARIATION_SANITY";

		public const string COMMAND_CHECK_LATEST_PLAYER_VERSION = "COMMAND_CHECK_LATEST_PLAYER_VERSION";

        public const string COMMAND_SHOW_RETRY_POPUP = "COMMAND_SHOW_RETRY_POPUP";
        /// <summary>
        /// This is not a command: ShowRetryPopupCommand makes the popup dispatch it for both retry
        /// and cancel, with a RetryPopupResponse as data.
        /// </summary>
        public const string ERROR_RETRY_POPUP_RESPONDED = "ERROR_RETRY_POPUP_RESPONDED";
    }
}
