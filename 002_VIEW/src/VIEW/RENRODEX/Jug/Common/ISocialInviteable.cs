/*
 * Declares what an invite source exposes: its UIButton, invite parameters, and success and failure
 * callbacks with typed payloads.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public interface ISocialInviteable
    {
        UIButton InviteButton { get; }

        System.Action<SocialInviteSuccessPayload> OnInviteComplete { get; }
        System.Action<SocialInviteErrorPayload> OnInviteFail { get; }

        SocialInviteParams InviteParams { get; }
    }
}
