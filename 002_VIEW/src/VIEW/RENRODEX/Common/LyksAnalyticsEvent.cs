namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Events the Lyks analytics service dispatches: the reward flow's REWARDS_COMPLETE (from
    /// LyksEvent) and the end of a Facebook share, which SocialShareMediator listens for.
    /// </summary>
    public class LyksAnalyticsEvent : LyksEvent
    {
        public const string FACEBOOK_SHARE_COMPLETE = "FACEBOOK_SHARE_COMPLETE";
        public const string FACEBOOK_SHARE_FAILED = "FACEBOOK_SHARE_FAILED";
    }
}
