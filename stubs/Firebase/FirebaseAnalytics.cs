// Stand-in for Firebase Analytics for Unity (Firebase.Analytics): logs what it is given with Debug.Log.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string Name;
        private readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    /// <summary>
    /// Nothing reaches Firebase here: each call only writes a Debug.Log line, where a parameter
    /// prints as name=value, such as "level=3".
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string EventEcommercePurchase = "ecommerce_purchase";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("FirebaseAnalytics.SetAnalyticsCollectionEnabled: " + enabled);
        }

        public static void SetUserId(string userId)
        {
            Debug.Log("FirebaseAnalytics.SetUserId: " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("FirebaseAnalytics.SetUserProperty: " + name + " = " + property);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log("FirebaseAnalytics.SetCurrentScreen: " + screenName + " (" + screenClass + ")");
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("FirebaseAnalytics.LogEvent: " + name + " [" + string.Join(", ", parameters.Select(p => p.ToString()).ToArray()) + "]");
        }
    }
}
