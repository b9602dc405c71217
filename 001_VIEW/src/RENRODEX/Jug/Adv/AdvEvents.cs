/*
 * Collects the adventure's event names as string constants for the dispatcher. Because each value
 * equals its name, renaming a constant changes the event string itself. Any dispatch or binding
 * that writes the name as a literal, rather than through this class, must be changed along with
 * it.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Adventure event names (load chain, goals, navigation); the value of each equals its constant name.
    /// </summary>
    public class AdvEvents
    {
        /// <summary>
        /// These are const, so their values are compiled into every caller. An edited value reaches
        /// another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string COMMAND_ENGAGE_GOAL = "COMMAND_ENGAGE_GOAL";
        public const string COMMAND_LOAD_AUDIO = "COMMAND_LOAD_AUDIO";
        public const string COMMAND_LOAD_AVATARS = "COMMAND_LOAD_AVATARS";
        public const string COMMAND_LOAD_LEVEL_BUNDLE = "COMMAND_LOAD_LEVEL_BUNDLE";
        public const string COMMAND_LOAD_LOCAL_AVATAR_BUNDLE = "COMMAND_LOAD_LOCAL_AVATAR_BUNDLE";
        public const string COMMAND_LOAD_NEXT = "COMMAND_LOAD_NEXT";
        public const string COMMAND_PRECACHE_AUDIO = "COMMAND_PRECACHE_AUDIO";
        public const string COMMAND_PRECACHE_FACE_ANIMS = "COMMAND_PRECACHE_FACE_ANIMS";
        public const string COMMAND_START_GOAL = "COMMAND_START_GOAL";
        public const string FREEZE_PLAYER = "FREEZE_PLAYER";
        public const string MODEL_LEVEL_CHANGE = "MODEL_LEVEL_CHANGE";
        public const string MODEL_LOAD_COMPLETE = "MODEL_LOAD_COMPLETE";
        public const string MODEL_PRECACHE_AUDIO_COMPLETE = "MODEL_PRECACHE_AUDIO_COMPLETE";
        public const string MODEL_PRECACHE_FACE_ANIMATIONS_COMPLETE = "MODEL_PRECACHE_FACE_ANIMATIONS_COMPLETE";
        public const string MODEL_PRECACHE_OBJECTS_COMPLETE = "MODEL_PRECACHE_OBJECTS_COMPLETE";
        public const string NAVIGATE = "NAVIGATE";
        public const string RESPONSE_AUDIO_COMPLETE = "RESPONSE_AUDIO_COMPLETE";
    }
}
