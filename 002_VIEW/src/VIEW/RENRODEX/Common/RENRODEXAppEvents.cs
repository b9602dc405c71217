namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Application-level events on a module's context dispatcher. QUIT is what the Adventure
    /// QuitCommand dispatches; running precache commands listen for it to stop.
    /// </summary>
    public class RENRODEXAppEvents
    {
        public const string QUIT = "QUIT";
    }
}
