// Stand-in for Firebase Invites and Firebase Dynamic Links for Unity: plain; no invite or link ever arrives, so the events never fire.
using System;

namespace Firebase.Invites
{
    public class InviteReceivedEventArgs : EventArgs
    {
        public string InvitationId { get; private set; }

        public Uri DeepLink { get; private set; }
    }

    public static class FirebaseInvites
    {
        public static event EventHandler<InviteReceivedEventArgs> InviteReceived;
    }
}

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url { get; private set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink { get; private set; }
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
    }
}
