/*
 * Declares a notification contract that exposes a token and a dispatcher, and creates immediate,
 * delayed or repeating notifications from a title and text.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /**
     * Notification service interface.
     */
    public interface INotificationService
    {
        string token { get; }

        IEventDispatcher dispatcher { get; }

        void CreateLocalNotification(string title, string text);
        /// <summary>
        /// delayInSeconds counts seconds, and the repeating variant also takes intervalInSeconds.
        /// </summary>
        void CreateScheduledNotification(string title, string text, int delayInSeconds);
        void CreateRepeatingNotification(string title, string text, int delayInSeconds, int intervalInSeconds);

        void IncrementBadge();
        void CancelAll();
    }
}
