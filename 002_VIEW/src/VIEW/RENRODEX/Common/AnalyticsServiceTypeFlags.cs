/*
 * Gives each analytics service its own bit so several combine; ALL, 31, sets all five.
 */
using System;

namespace VIEW.RENRODEX.Common
{
    [Flags]
    public enum AnalyticsServiceTypeFlags
    {
        NONE = 0,
        GOOGLE = 1,
        AMAZON = 2,
        LYKS = 4,
        UNITY = 8,
        FIREBASE = 16,
        ALL = 31
    }
}
