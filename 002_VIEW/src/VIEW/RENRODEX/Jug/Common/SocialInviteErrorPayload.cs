namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The result of an invitation that was cancelled or failed.
    /// </summary>
    public class SocialInviteErrorPayload : SocialErrorPayload
    {
    }
}
