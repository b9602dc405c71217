namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// An invitation to friends: its title and message, and optional data carried with it.
    /// </summary>
    public class SocialInviteParams
    {
        public string inviteTitle { get; set; }
        public string inviteMessage { get; set; }
        public object invitePayload { get; set; }
    }
}
