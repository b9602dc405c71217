/*
 * Declares a read-only dispatcher and a settable moduleName string.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Tutorial
{
    public interface ITutorialModel
    {
        IEventDispatcher dispatcher { get; }
        string moduleName { get; set; }
    }
}
