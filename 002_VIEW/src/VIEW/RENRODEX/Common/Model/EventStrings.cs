namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Names sent on the global Dispatcher; PLAY_AUDIO_FOR_SUBTITLE makes the voice clip view
    /// play the current subtitle's clip.
    /// </summary>
    public class EventStrings
    {
        public const string PLAY_AUDIO_FOR_SUBTITLE = "PLAY_AUDIO_FOR_SUBTITLE";
    }
}
