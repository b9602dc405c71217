using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Downloads images ahead of use and keeps them by the id they were requested under. Each
    /// request ends with DOWNLOAD_COMPLETE (data: the url) on the service's dispatcher, also when
    /// the download failed; Get then returns null for that id.
    /// </summary>
    public class ImagePrecacheService : IImagePrecacheService
    {
        public const string DOWNLOAD_COMPLETE = "DOWNLOAD_COMPLETE";

        private Dictionary<string, Texture> cache = new Dictionary<string, Texture>();

        public ImagePrecacheService()
        {
            dispatcher = new EventDispatcher();
        }

        [Inject]
        public IDownloadService downloadService { get; set; }

        public IEventDispatcher dispatcher { get; set; }

        public void RequestPrecache(string url, string id, OperationImportance importance = OperationImportance.NECESSARY)
        {
            if (cache.ContainsKey(id))
            {
                dispatcher.Dispatch(DOWNLOAD_COMPLETE, url);
                return;
            }

            downloadService.RequestRelativePath(url, result =>
            {
                if (result != null && result.www != null && string.IsNullOrEmpty(result.www.error))
                {
                    cache[id] = result.www.texture;
                }
                else
                {
                    Debug.LogWarning("ImagePrecacheService: could not download " + url);
                }
                dispatcher.Dispatch(DOWNLOAD_COMPLETE, url);
            }, importance);
        }

        public Texture Get(string id)
        {
            Texture texture;
            return id != null && cache.TryGetValue(id, out texture) ? texture : null;
        }

        public void Clear()
        {
            cache.Clear();
        }
    }
}
