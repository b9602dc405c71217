namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// What to share on the social network. The share texts are string keys, looked up when the
    /// share is posted; a share with only a message is posted as a status, otherwise as a story.
    /// activityID, xp and actionType go to analytics with the share.
    /// </summary>
    public class SocialShareParams
    {
        public string shareMessage { get; set; }
        public string shareName { get; set; }
        public string shareCaption { get; set; }
        public string shareDescription { get; set; }
        public string shareLinkURL { get; set; }
        public string shareImageURL { get; set; }

        public string activityID { get; set; }
        public string xp { get; set; }
        public string actionType { get; set; }
    }
}
