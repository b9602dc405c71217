namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The Amazon analytics slot. The game holds no Amazon analytics client, so, like the Unity
    /// service, it takes every call and sends nothing.
    /// </summary>
    public class AmazonAnalyticsService : UnityAnalyticsService
    {
    }
}
