/*
 * Names eight analytics record kinds, matching the IAnalyticsService logging calls by name.
 */
namespace VIEW.RENRODEX.Common
{
    public enum AnalyticsEventType
    {
        EVENT,
        TIMING,
        SCREEN,
        SOCIAL,
        EXCEPTION,
        TRANSACTION,
        PROGRESSION,
        USERUPDATE
    }
}
