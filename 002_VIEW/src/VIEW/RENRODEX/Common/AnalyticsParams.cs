using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// One analytics record for COMMAND_ANALYTICS. serviceType selects the services (NONE, the
    /// default, means the default set); type selects which log method is called and which of
    /// the other fields it reads.
    /// </summary>
    public class AnalyticsParams
    {
        public AnalyticsEventType type;
        public AnalyticsServiceTypeFlags serviceType;
        public string category;
        public string name;
        public string label;
        public string strValue;
        public double doubleValue;
        public Dictionary<string, string> customParams;
    }
}
