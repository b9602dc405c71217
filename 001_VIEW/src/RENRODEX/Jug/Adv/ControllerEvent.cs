namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Event names sent between the adventure's views and the script actions; the value of each equals its constant name, but SET_SUBTITLE_VOICE is the command AdvContext binds.
    /// </summary>
    public class ControllerEvent
    {
        public const string ACTOR_NAVIGATION_PROGRESS = "ACTOR_NAVIGATION_PROGRESS";
        public const string ADD_MESSAGE_TO_HISTORY = "ADD_MESSAGE_TO_HISTORY";
        public const string ANSWER_RECORDED = "ANSWER_RECORDED";
        public const string CHANGE_FOCUS = "CHANGE_FOCUS";
        public const string INVENTORY_SELECTED = "INVENTORY_SELECTED";
        public const string LOOK_AT = "LOOK_AT";
        public const string NAVIGATE = "NAVIGATE";
        public const string PAUSE_CONVERSATION = "PAUSE_CONVERSATION";
        public const string PLAY_AUDIO = "PLAY_AUDIO";
        public const string RESPONSE_AUDIO_COMPLETE = "RESPONSE_AUDIO_COMPLETE";
        public const string SET_SUBTITLE_VOICE = "COMMAND_SET_SUBTITLE_VOICE";
        public const string SHOW_CONVERSATION_UI = "SHOW_CONVERSATION_UI";
        public const string UNPAUSE_CONVERSATION = "UNPAUSE_CONVERSATION";
    }
}
