/*
 * Declares a timer contract: callbacks are added with an interval and optional delay, run once or
 * manually, and removed singly or all together.
 */
namespace VIEW.RENRODEX.Common
{
    /**
     * Provides delegates with a time-based callback.
     */
    public interface IEventTimerService
    {
        void Add(EventDelegate.Callback callback, double interval, double delay = 0);
        void Remove(EventDelegate.Callback callback);
        void RunManually(EventDelegate.Callback callback);
        void RunOnce(EventDelegate.Callback callback, double delay);
        void Clear();
    }
}
