namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Event names of the level and avatar load chain; the value of each equals its constant name.
    /// </summary>
    public class EventManager
    {
        public const string COMMAND_LOAD_AVATARS = "COMMAND_LOAD_AVATARS";
        public const string COMMAND_LOAD_NEXT = "COMMAND_LOAD_NEXT";
        public const string DIE = "DIE";
        public const string LEVEL_LOAD_COMPLETE = "LEVEL_LOAD_COMPLETE";
        public const string LOAD_LEVEL = "LOAD_LEVEL";
        public const string LOAD_LEVEL_ADDITIVE = "LOAD_LEVEL_ADDITIVE";
    }
}
