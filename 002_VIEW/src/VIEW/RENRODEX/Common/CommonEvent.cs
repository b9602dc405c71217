namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The shared command and module event names under the name the Adventure commands use; the
    /// names themselves are RENRODEXEvent's, so a dispatch through either meets the same binding.
    /// </summary>
    public class CommonEvent : RENRODEXEvent
    {
    }
}
