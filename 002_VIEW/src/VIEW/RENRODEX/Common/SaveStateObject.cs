using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// One whole save: every saved key with its text, and when it was last changed. It travels as
    /// one string (the "big string") to a file or a cloud slot.
    /// </summary>
    public class SaveStateObject
    {
        internal Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// UTC ticks of the last change; 0 for a save never stamped.
        /// </summary>
        internal long timeStamp;

        public void AddTimeStamp()
        {
            timeStamp = DateTime.UtcNow.Ticks;
        }

        public string GetBigString()
        {
            JObject values = new JObject();
            foreach (KeyValuePair<string, string> pair in this.values)
            {
                values[pair.Key] = pair.Value;
            }
            JObject big = new JObject();
            big["timeStamp"] = timeStamp;
            big["values"] = values;
            return big.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Replaces this save with the one in the string.
        /// </summary>
        public void ReadBigString(string bigString)
        {
            JObject big = JObject.Parse(bigString);
            Dictionary<string, string> read = new Dictionary<string, string>();
            JObject values = big["values"] as JObject;
            if (values != null)
            {
                foreach (JProperty property in values.Properties())
                {
                    read[property.Name] = property.Value.Type == JTokenType.Null ? null : property.Value.ToString();
                }
            }
            JToken time = big["timeStamp"];
            timeStamp = time != null ? time.Value<long>() : 0;
            this.values = read;
        }

        internal SaveStateObject Copy()
        {
            SaveStateObject copy = new SaveStateObject();
            copy.values = new Dictionary<string, string>(values);
            copy.timeStamp = timeStamp;
            return copy;
        }
    }
}
