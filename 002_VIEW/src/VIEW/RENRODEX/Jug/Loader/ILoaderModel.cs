/*
 * Declares settable loader flags for the log window, console, stats and a confirmed update
 * suggestion, plus a read-only dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Loader
{
    public interface ILoaderModel
    {
        bool showLogWindow { get; set; }
        bool showConsole { get; set; }
        bool showStats { get; set; }
        bool suggestUpdateConfirmed { get; set; }
        IEventDispatcher dispatcher { get; }
    }
}
