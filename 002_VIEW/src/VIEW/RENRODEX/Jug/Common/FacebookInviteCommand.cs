/*
 * Opens a Facebook invite with a localized message and title, and keeps the command alive until
 * "INVITE_COMPLETE" arrives. The listener is added before Invite is called, so a completion
 * dispatched during that call still reaches OnInviteComplete, which removes the listener and
 * releases the command.
 */
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class FacebookInviteCommand : ShellCommand
    {
        [Inject]
        public IStringIndirectionService stringService { get; set; }

        public override void ShellExec(string[] args)
        {
            Retain();

            FacebookService.instance.dispatcher.AddListener("INVITE_COMPLETE", OnInviteComplete);

            string inviteMessage = stringService.Get("facebook_invite_gate_msg");

            SocialInviteParams paramList = new SocialInviteParams()
            {
                inviteMessage = inviteMessage,
                inviteTitle = stringService.Get("invite_friends")
            };

            FacebookService.instance.Invite(paramList);
        }

        public void OnInviteComplete()
        {
            FacebookService.instance.dispatcher.RemoveListener("INVITE_COMPLETE", OnInviteComplete);
            Release();
        }
    }
}
