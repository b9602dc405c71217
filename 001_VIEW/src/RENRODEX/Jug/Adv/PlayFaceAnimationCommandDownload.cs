using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public partial class PlayFaceAnimationCommand
    {
        /// <summary>
        /// The face animation text has arrived: it plays on the actor's LipSync with the last voice
        /// clip, is remembered as the last face animation (for replay), and the command is released.
        /// Other downloads on the shared dispatcher are ignored.
        /// </summary>
        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO vo = evt.data as DownloadVO;
            if (vo == null || vo.url != urlFull)
            {
                return;
            }

            downloadService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            try
            {
                if (vo.www == null || !string.IsNullOrEmpty(vo.www.error))
                {
                    Debug.LogError("PlayFaceAnimationCommand: could not download " + urlFull);
                    return;
                }

                string animation = SubtitleVoiceCommand.GetTextWithoutBOM(vo.www);
                model.lastFaceAnimActor = actor;
                model.lastFaceAnimURL = urlFull;
                model.lastFaceAnimation = animation;
                lipSync.Play(animation, model.lastAudio);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Release();
            }
        }
    }
}
