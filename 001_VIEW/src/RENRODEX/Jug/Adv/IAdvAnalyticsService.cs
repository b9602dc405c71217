/*
 * Contract for logging analytics events, timings and screen views. Each call takes an optional
 * dictionary of string parameters, which defaults to null.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv
{
    public interface IAdvAnalyticsService
    {
        /// <summary>
        /// When the caller omits value, it defaults to 0.
        /// </summary>
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 0, Dictionary<string, string> additionalParams = null);
        void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null);
        void LogScreen(string title, Dictionary<string, string> p = null);
    }

}
