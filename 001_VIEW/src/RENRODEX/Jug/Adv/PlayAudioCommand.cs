/*
 * Downloads a voice clip for the URL carried by the event. Once the clip is ready, it is stored as
 * model.lastAudio, and either playback or immediate completion is announced. Execute hides the
 * replay option, listens on the audio service's dispatcher and retains the command.
 * OnDownloadComplete ignores downloads for other URLs, then unhooks itself and releases the
 * command after handling the matching one.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class PlayAudioCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public VIEW.RENRODEX.Common.IAudioDownloadService audioService { get; set; }

        public PlayAudioCommand() : base() { }

        private string url;

        public override void Execute()
        {
            string url = evt.data as string;
            if (String.IsNullOrEmpty(url))
            {
                Debug.LogError("Url cannot be empty");
                return;
            }

            // The URL is kept in a field so OnDownloadComplete can pick this request out of the
            // shared DOWNLOAD_COMPLETE events, which may report other downloads.
            this.url = url;
            model.showReplay = false;

            audioService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            Retain();
            audioService.RequestRelativePath(url);
        }

        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO result = (evt.data as DownloadVO);
            if (result != null && result.url == url)
            {
                audioService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

                AudioClip clip = null;
                //http://answers.unity3d.com/questions/1175451/cant-convert-wwwaudioextensionsgetaudioclip-from-h.html
                if (result.www != null)
                {
                    clip = result.www.GetAudioClip(false, false);
                }
                
                if(clip == null)
                {
                    Debug.LogError("Could not download voice clip " + url);
                }
                
                model.lastAudio = clip;

                // With a clip, the global dispatcher starts subtitle playback. Without one,
                // including a failed download, RESPONSE_AUDIO_COMPLETE is sent at once so the flow
                // is not left waiting on audio.
                if (model.lastAudio != null)
                {
                    Dispatcher.Instance.Dispatch(EventStrings.PLAY_AUDIO_FOR_SUBTITLE);
                }
                else
                {
                    dispatcher.Dispatch(AdvEvents.RESPONSE_AUDIO_COMPLETE);
                }
    
                // Release runs only for the matching download, so the command stays retained until
                // its own URL completes.
                Release();
            }
        }
    }
}
