/*
 * Declares what a share source exposes: a readiness flag, a button, in-progress and complete
 * GameObjects, share parameters, and completion and failure callbacks.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface ISocialShareable
    {
        bool ShareReady { get; }

        UIButton ShareButton { get; }
        GameObject ShareInProgressGameObject { get; }
        GameObject ShareCompleteGameObject { get; }

        System.Action OnShareComplete { get; }
        System.Action<SocialShareErrorPayload> OnShareFail { get; }

        SocialShareParams ShareParams { get; }
    }
}
