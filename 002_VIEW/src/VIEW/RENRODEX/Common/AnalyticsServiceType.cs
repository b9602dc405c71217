namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Plain ordinals, not bit values; combinations use AnalyticsServiceTypeFlags.
    /// </summary>
    public enum AnalyticsServiceType
    {
        GOOGLE,
        AMAZON,
        LYKS,
        UNITY,
        FIREBASE,
        ALL
    }
}
