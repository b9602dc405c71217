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
        ALL,
        // The adventure events (pronunciation too) go to every service.
        ADVENTURE = ALL,
        // The quest status page logs to Google Analytics under this name.
        GOOGLE_ANALYTICS = GOOGLE
    }
}
