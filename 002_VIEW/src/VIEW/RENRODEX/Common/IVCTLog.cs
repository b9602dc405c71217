/*
 * Extends ILog with an Init call, log length and time-format settings, a snapshot of the logs, a
 * pending queue read by count and dequeue, and a dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    public interface IVCTLog : ILog
    {
        void Init();
        int maxLogLength { get; }

        string logTimeFormat { get; }
        LogVO[] getLogs();
        int pendingRemaining { get; }
        LogVO dequeuePending();

        IEventDispatcher dispatcher { get; }
    }
}
