// Stand-in for the Mixpanel SDK for Unity (mixpanel): a plain version that logs what it is given with Debug.Log.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace mixpanel
{
    /// <summary>
    /// The properties of one tracked event.
    /// </summary>
    public class Value
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string key]
        {
            set { properties[key] = value; }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(properties);
        }
    }

    public static class Mixpanel
    {
        public static readonly People people = new People();

        public static void Track(string eventName, Value properties)
        {
            Debug.Log("Mixpanel.Track: " + eventName + " " + properties);
        }

        public class People
        {
            public void TrackCharge(double amount)
            {
                Debug.Log("Mixpanel.people.TrackCharge: " + amount);
            }

            public void Set(string property, string to)
            {
                Debug.Log("Mixpanel.people.Set: " + property + " = " + to);
            }
        }
    }
}
