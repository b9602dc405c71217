/*
 * Defines the contract an analytics backend implements: starting a session with a provider name
 * and tracking code, logging screens, events, transactions, exceptions, social actions,
 * progression and timings, updating user attributes, associating an ID and passing A/B test
 * segments. Most logging calls accept an optional string dictionary p of extra parameters that
 * defaults to null.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    public interface IAnalyticsService
    {
        void StartSession(string providerName, string trackingCode);

        void LogScreen(string title, Dictionary<string, string> p = null);

        /// <summary>
        /// value defaults to 0 and p to null, so a caller may pass just category, action and label.
        /// </summary>
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 0, Dictionary<string, string> p = null);

        void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null);

        void LogException(string exceptionDescription, bool isFatal, Dictionary<string, string> p = null);

        void LogSocial(string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null);

        void LogProgression(string info, Dictionary<string, string> p = null);

        void UpdateUser(string attribute, string value);

        /// <summary>
        /// The three UpdateUser overloads differ only in the value's shape: a string, one
        /// dictionary, or a list of dictionaries.
        /// </summary>
        void UpdateUser(string attribute, Dictionary<string, string> value);

        void UpdateUser(string attribute, List<Dictionary<string, string>> value);

        void AssociateID(string snID);

        void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null);

        void UpdateABTests(Dictionary<string, string> segments);
    }
}
