/*
 * Downloads an audio resource given by a LoadVO's URL through the audio download service. When the
 * completion for that URL arrives, it frees one loading token and dispatches COMMAND_LOAD_NEXT. A
 * null payload or an empty URL logs an error and returns without retaining, freeing a token or
 * dispatching anything.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LoadAudioCacheCommand : strange.extensions.command.impl.EventCommand
    {
        private string url;
        private LoadVO loadVO;

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IAudioDownloadService service { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        public override void Execute()
        {
            loadVO = evt.data as LoadVO;
            if (loadVO == null)
            {
                Debug.LogError("Invalid/null loadVO");
                return;
            }
            url = loadVO.url;
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("Invalid/null url string");
                return;
            }

            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
            service.RequestRelativePath(url);
            // Retain keeps the command alive until the matching completion calls Release.
            Retain();
        }

        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO data = evt.data as DownloadVO;

            // Completions for other URLs are ignored. The download result is never inspected, so a
            // failed fetch moves the queue on in the same way.
            if (data != null && data.url == url)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
                Release();
                loadingService.FreeToken(1);
                dispatcher.Dispatch(EventManager.COMMAND_LOAD_NEXT);
            }
        }
    }
}
