/*
 * Starts a lip-sync face animation on an actor. It checks the event's FaceAnimationParams, finds
 * the LipSync component under the actor's GameObject, and requests the animation file from the
 * download service. The request path is the params URL plus envModel.faceAnimFileExtension. The
 * URL, full path, actor and component are kept in fields while the command stays retained for the
 * DOWNLOAD_COMPLETE listener.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    public partial class PlayFaceAnimationCommand : EventCommand
    {
        private string url;
        private string urlFull;
        private ActorVO actor;
        private RogoDigital.Lipsync.LipSync lipSync;

        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService downloadService { get; set; }
        [Inject]
        public EnvModel envModel { get; set; }

        public PlayFaceAnimationCommand() : base() { }

        public override void Execute()
        {
            // parameters
            FaceAnimationParams p = evt.data as FaceAnimationParams;
            if (p == null)
            {
                Debug.LogError("PlayFaceAnimationCommand: parameters are null");
                return;
            }
            url = p.url;
            // The extension comes from the environment, so callers pass the URL without it; with
            // url "line1" and an extension such as ".anim", the request is "line1.anim".
            urlFull = p.url + envModel.faceAnimFileExtension;
            actor = p.actor;
            if (string.IsNullOrEmpty(urlFull) || actor == null)
            {
                Debug.LogError("PlayFaceAnimationCommand: parameters are invalid - please supply a URL and actor to play on");
                return;
            }

            if (actor.gameObject == null)
            {
                Debug.LogError("PlayFaceAnimationCommand: supplied Actor doesn't have a GameObject set");
                return;
            }                

            // This searches the actor's whole hierarchy, so the LipSync may sit on any child. Each
            // failed check above and here logs and returns before any listener is added or Retain
            // is called, so nothing is left registered.
            lipSync = actor.gameObject.GetComponentInChildren<RogoDigital.Lipsync.LipSync>();
            if (lipSync == null)
            {
                Debug.LogError("PlayFaceAnimationCommand: Could not find FaceFX component on GameObject (Bones_FaceFXControllerScript_Setup)");
                return;
            }

            downloadService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            Retain();
            downloadService.RequestRelativePath(urlFull);

        }
    }
}
