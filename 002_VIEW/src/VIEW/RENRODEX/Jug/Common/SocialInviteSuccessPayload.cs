using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The result of a completed invitation: who was invited.
    /// </summary>
    public class SocialInviteSuccessPayload
    {
        public List<string> invitedUserIDs { get; set; }
    }
}
