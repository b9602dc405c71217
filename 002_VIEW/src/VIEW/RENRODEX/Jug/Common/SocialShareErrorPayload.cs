namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Result of a failed or cancelled share, passed to the shareable's OnShareFail.
    /// </summary>
    public class SocialShareErrorPayload : SocialErrorPayload
    {
    }
}
