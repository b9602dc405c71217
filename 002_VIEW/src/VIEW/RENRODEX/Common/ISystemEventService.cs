using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /**
 * This service broadcasts general system events.
 */
    public interface ISystemEventService
    {
        /// <summary>
        /// Listeners subscribe here. The interface has no other members.
        /// </summary>
        IEventDispatcher dispatcher { get; }
    }
}
