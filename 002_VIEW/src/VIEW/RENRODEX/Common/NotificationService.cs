/*
 * Shows notifications as Unity log lines, either at once, once after a delay, or over and over,
 * using the injected event timer for anything not immediate. Each callback handed to the timer is
 * kept in a list so that CancelAll can take it back out of the timer. The badge count is only
 * raised by IncrementBadge and set back to zero by CancelAll, and token is always null.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Local notifications for this machine, which has no notification centre: a notification
    /// is shown as a log line when it is due, timed by the event timer. There is no push
    /// registration, so token stays null.
    /// </summary>
    public class NotificationService : INotificationService
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IEventTimerService timer { get; set; }

        /// <summary>
        /// Callbacks currently held by the timer; a one-shot entry removes itself when it fires,
        /// while repeating entries stay until CancelAll.
        /// </summary>
        private readonly List<EventDelegate.Callback> scheduled = new List<EventDelegate.Callback>();
        private int badge;

        public string token
        {
            get { return null; }
        }

        public void CreateLocalNotification(string title, string text)
        {
            Show(title, text);
        }

        public void CreateScheduledNotification(string title, string text, int delayInSeconds)
        {
            // Declared as null first so the lambda below can refer to itself and take itself out
            // of the scheduled list once it has fired.
            EventDelegate.Callback callback = null;
            callback = () =>
            {
                scheduled.Remove(callback);
                Show(title, text);
            };
            scheduled.Add(callback);
            timer.RunOnce(callback, delayInSeconds);
        }

        public void CreateRepeatingNotification(string title, string text, int delayInSeconds, int intervalInSeconds)
        {
            EventDelegate.Callback callback = () => Show(title, text);
            scheduled.Add(callback);
            // The timer receives the interval before the delay, which is the reverse of this
            // method's parameter order.
            timer.Add(callback, intervalInSeconds, delayInSeconds);
        }

        public void IncrementBadge()
        {
            badge++;
        }

        public void CancelAll()
        {
            foreach (EventDelegate.Callback callback in scheduled)
            {
                timer.Remove(callback);
            }
            scheduled.Clear();
            // CancelAll also clears the badge count, not just the pending notifications.
            badge = 0;
        }

        private void Show(string title, string text)
        {
            Debug.Log("Notification: " + title + "\n" + text);
        }
    }
}
