/*
 * Downloads URLs with Unity WWW coroutines hosted on a persistent Downloader object. It merges
 * duplicate GET requests, can read and write a local cache, and reports each completion as
 * DOWNLOAD_COMPLETE events plus any callbacks. A request stays in currentRequests under its key
 * from its first attempt until Finish. A failed attempt hands the key to errorService.HandleError
 * and then waits: a RETRY event for that key tries again after a delay, and a FAIL event finishes
 * it with a null result. Relative paths need the manifest, so they are queued until it reports
 * ready. PostConstruct sets up these listeners and the static instance.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public class DownloadService : IDownloadService
	{
        /// <summary>
        /// Set in PostConstruct. A later construction overwrites it with the newest service.
        /// </summary>
        public static DownloadService instance;
        public delegate void FullCallback(DownloadVO result);

        /// <summary>
        /// Created lazily on its own GameObject that survives scene loads. It only hosts
        /// coroutines, which is why every coroutine below is started on it.
        /// </summary>
        private Downloader downloader;
        public delegate void callback(string response);
        private Dictionary<string, RequestInfo> currentRequests = new Dictionary<string, RequestInfo>(); //Hash of all requests by their URL. Needs to be dict for lookup by URL during first request retry
        /// <summary>
        /// Maps a resolved full URL back to the relative path the caller asked for, so Finish can
        /// report under both names. The entry is removed when that URL finishes.
        /// </summary>
        private Dictionary<string, string> relativeAssets = new Dictionary<string, string>();
        /// <summary>
        /// String callbacks from the Request(url, callback) overload, keyed by URL. A second call
        /// for the same URL replaces the stored callback instead of adding to it.
        /// </summary>
        private Dictionary<string, callback> callbacks = new Dictionary<string, callback>();
        [Inject]
        public IVCTModel model { get; set; }

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        [Inject]
        public IManifestService manifestService { get; set; }

        [Inject]
        public IErrorHandlingService errorService { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        private List<QueuedRequest> queuedRequests = new List<QueuedRequest>();

        /// <summary>
        /// Suffix counter that makes every form (POST) request key unique.
        /// </summary>
        private int requestNum = 0;
        /// <summary>
        /// Wait before an attempt that the error service asked to retry.
        /// </summary>
        private float attemptDelayInSeconds = 0.5f;

        /// <summary>
        /// Makes sure the first-cache-miss analytics event is logged at most once per service
        /// instance.
        /// </summary>
        private bool firstUncachedRequest = false;

        public DownloadService() { }

        [PostConstruct]
        public void PostConstruct()
        {
            InitDownloader();
            instance = this;
            // Until the manifest is ready, relative-path requests are queued.
            // OnManifestReadyChanged drains the queue once readiness is reported.
            if (!manifestService.Ready)
            {
                manifestService.dispatcher.AddListener(ManifestServiceEvents.READY_CHANGED, OnManifestReadyChanged);
            }

            errorService.dispatcher.AddListener(ErrorHandlingEvent.RETRY, OnErrorRetry);
            errorService.dispatcher.AddListener(ErrorHandlingEvent.FAIL, OnErrorFail);
        }

        private void InitDownloader()
        {
            if (downloader == null)
            {
                var holder = new GameObject("Downloader");
                downloader = holder.AddComponent<Downloader>();
                GameObject.DontDestroyOnLoad(holder);
            }
        }


		#region Requests

        public void Request(string url, OperationImportance importance = OperationImportance.NECESSARY)
        {
            Request(url, false, string.Empty, importance);
        }

        public void Request(string url, callback f, OperationImportance importance = OperationImportance.NECESSARY)
        {
            callbacks[url] = f;
            Request(url, importance);
        }

        public void Request(string url, WWWForm form, OperationImportance importance = OperationImportance.NECESSARY)
        {
            Request(url, form, false, string.Empty, null, importance);
        }

        private void Request(string url, bool useCache = false, string cacheName = "", OperationImportance importance = OperationImportance.NECESSARY)
        {
            Request(url, null, useCache, cacheName, null, importance);
        }

        private void Request(string url, bool useCache = false, string cacheName = "", FullCallback callback = null, OperationImportance importance = OperationImportance.NECESSARY)
        {
            Request(url, null, useCache, cacheName, callback, importance);
        }

        private void Request(string url, WWWForm form, bool useCache = false, string cacheName = "", FullCallback callback = null, OperationImportance importance = OperationImportance.NECESSARY)
        {
            InitDownloader();

            // GET requests are keyed by URL alone, so a second request for a URL in flight joins
            // it. Form requests get a numbered key, so two posts to U become U0 and U1 and are
            // never merged.
            string key = url;

            if (form != null)
            {
                key = url + requestNum++;
            }

            // If the key is already in flight, no second download starts. A FullCallback is
            // chained onto the pending one with +=, and the duplicate's importance and cache
            // arguments are ignored.
            if (!currentRequests.ContainsKey(key))
            {
                var info = new RequestInfo()
                {
                    url = url,
                    key = key,
                    form = form,
                    importance = importance,
                    useCache = useCache,
                    cacheName = cacheName,
                    callback = callback
                };

                currentRequests.Add(key, info); //Note: url is in the info
                // The attempt runs as a coroutine. The entry stays in currentRequests until Finish
                // removes it, which lets retries find it by key.
                downloader.StartCoroutine(AttemptToGetData(info));


            }

            else if (callback != null)
            {
                // Listen for callback on in-process requests

                currentRequests[key].callback += callback;
            }

        }

        public void RequestRelativePath(string url, OperationImportance importance = OperationImportance.NECESSARY)
        {
            RequestRelativePath(url, null, importance);
        }

        public void RequestRelativePath(string url, FullCallback method, OperationImportance importance = OperationImportance.NECESSARY)
        {
            // Relative paths need the manifest to resolve checksums, so until it is ready they are
            // parked in the queue together with any callback passed here.
            if ((manifestService == null) || !manifestService.Ready)
            {
                QueueRequest(url, importance);
                // QueueRequest has just appended the entry, so the last element is the one to give
                // the callback.
                queuedRequests[queuedRequests.Count - 1].method = method;
                return;
            }

            // The manifest key is the relative url under the platform folder, for example
            // "a/b.json" becomes "/" + env.platform + "/a/b.json".
            string assumedFilename = "/" + env.platform + "/" + url;
            string checksum = manifestService.Get(assumedFilename);

            string fullUrl;

            // On a manifest hit the checksum is both the path under env.host and the cache name,
            // so the request uses the cache. On a miss the assumed path is downloaded without
            // caching.
            if (checksum != null)
            {
                fullUrl = env.host + checksum;

            }
            else
            {
                fullUrl = env.host + assumedFilename;
            }

            // Only the first relative name recorded for a full URL is kept.
            if (!relativeAssets.ContainsKey(fullUrl))
            {
                relativeAssets.Add(fullUrl, url);
            }

            Request(fullUrl, checksum != null, checksum, method, importance);
        }

        public void RequestCustomCached(string url, string cacheName, OperationImportance importance = OperationImportance.NECESSARY)
        {
            bool useCache = true;

            // An empty cache name is logged, and the request still goes out, just without caching.
            if (string.IsNullOrEmpty(cacheName))
            {
                Debug.LogError("Must pass a valid cache name, otherwise just do a normal request.");
                useCache = false;
            }

            Request(url, useCache, cacheName, importance);
        }

		#endregion


		#region Queue Events

        private void OnManifestReadyChanged()
        {
            if (manifestService.Ready)
            {
                // The listener is removed before draining, so later readiness changes do not
                // process the queue again.
                manifestService.dispatcher.RemoveListener(ManifestServiceEvents.READY_CHANGED, OnManifestReadyChanged);
                ProcessQueue();
            }
        }

        private void ProcessQueue()
        {
            if (!manifestService.Ready)
            {
                return;
            }

            // The manifest is ready at this point, so each call issues its request directly
            // instead of re-queuing. The list is cleared only after the loop.
            foreach (QueuedRequest queuedRequest in queuedRequests)
            {
                RequestRelativePath(queuedRequest.url, queuedRequest.method, queuedRequest.importance);
            }

            queuedRequests.Clear();
        }

        private void QueueRequest(string url, OperationImportance importance = OperationImportance.NECESSARY)
        {
            QueuedRequest info = new QueuedRequest();
            info.url = url;
            info.importance = importance;
            queuedRequests.Add(info);
        }

        #endregion

        #region Error Handling Events

        private void OnErrorRetry(IEvent evt)
        {
            var operationKey = evt.data as string;

            if (string.IsNullOrEmpty(operationKey))
            {
                Debug.LogError("DownloadService::OnErrorRetry: operationKey is null or empty");
                return;
            }

            // Keys that are not in flight in this service, including ones already finished, are
            // ignored.
            if (!currentRequests.ContainsKey(operationKey))
            {
                return;
            }

            Debug.Log("DownloadService: Retrying: " + operationKey);

            RequestInfo info = currentRequests[operationKey];
            // The retry reuses the same RequestInfo, so its attempts count keeps growing across
            // retries.
            downloader.StartCoroutine(WaitAndAttemptToGetData(info));
        }

        private void OnErrorFail(IEvent evt)
        {
            string url = evt.data as string;

            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("DownloadService::OnErrorFail: operationKey is null or empty");
                return;
            }

            if (!currentRequests.ContainsKey(url))
            {
                return;
            }

            var info = currentRequests[url];
            Debug.Log("DownloadService: Failed to connect to: " + info.url + " after " + info.attempts + " retries");

            // A null WWW tells every DOWNLOAD_COMPLETE listener and callback that the download
            // failed.
            Finish(info, null);
        }

        #endregion

        /// <summary>
        /// Adds per-download state to QueuedRequest. The key field is the dictionary key, which
        /// differs from url for form requests.
        /// </summary>
        private class RequestInfo : QueuedRequest
        {
            public bool useCache;
            public string cacheName;
            public int attempts = 0;
            public string key;

            /// <summary>
            /// Finish invokes this delegate, not the inherited method field. It may hold several
            /// callbacks chained by duplicate requests.
            /// </summary>
            public FullCallback callback;
        }


        /// <summary>
        /// A relative-path call made before the manifest was ready. ProcessQueue replays its url,
        /// importance and method.
        /// </summary>
        private class QueuedRequest
        {
            public string url;
            public WWWForm form;
            public OperationImportance importance = OperationImportance.NECESSARY;
            public FullCallback method;
        }

        private IEnumerator WaitAndAttemptToGetData(RequestInfo info)
        {
            yield return new UnityEngine.WaitForSeconds(attemptDelayInSeconds);
            yield return (downloader.StartCoroutine(AttemptToGetData(info)));
        }

        private IEnumerator AttemptToGetData(RequestInfo info)
        {
            var result = new DownloadResult();

            //will wait until finished or until an error...
            yield return (downloader.StartCoroutine(GetData(info, result)));

            // Counts finished attempts, whether they succeeded or not.
            info.attempts++;

            // On failure the entry stays in currentRequests, and nothing more happens until the
            // error service dispatches RETRY or FAIL for info.key.
            if (result.success)
            {
                errorService.HandleSuccess(info.key, info.importance);
                Finish(info, result.www);
            }

            else
            {
                Debug.LogWarning("DownloadService: Could not connect to " + info.url + ", invoking error handling for " + info.importance);
                errorService.HandleError(info.key, info.importance);
            }
        }

        private class DownloadResult
        {
            public bool success = false;
            public WWW www;
        }

        private IEnumerator GetData(RequestInfo info, DownloadResult result)
        {
            result.success = false;

            // For cached requests, the Precache step for the cache name completes before the cache
            // is checked.
            if (info.useCache)
            {
                yield return Precache.Instance.PreUnzip(info.cacheName);
            }

            bool cache;
            WWW www = ChooseCacheOrDownload(info, out cache);

            yield return www;

            // Any WWW error ends the coroutine with result.success still false.
            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                string error = "Connection error: " + www.error + " url: " + info.url;
                Debug.LogWarning(error);
                yield break;
            }

            result.www = www;
            result.success = true;

            // The result is stored only when it did not itself come from Cache.
            if (cache)
            {
                Cache.Instance.Store(info.cacheName, www);
            }
        }

        private WWW ChooseCacheOrDownload(RequestInfo info, out bool writeToCache)
        {
            // writeToCache starts equal to useCache and is turned off only when the data is read
            // from Cache.
            writeToCache = info.useCache;
            WWW www = null;

            if (info.useCache)
            {
                // With Unity caching, .unity3d files go through LoadFromCacheOrDownload with
                // version 0 and other files are plain downloads. writeToCache stays true in both
                // cases, so GetData also stores them in Cache.
                if (env.useUnityCaching)
                {
                    //send through unity cache?
                    string ext = System.IO.Path.GetExtension(info.url);

                if (ext == ".unity3d")
                { 
                    //caching doesn't work if unity3d doesn't have a version, appears not to be hashed
                    www = WWW.LoadFromCacheOrDownload(info.url, 0);
                }

                else
                {
                    www = new WWW(info.url);
                } 
                }
                else if (Cache.Instance.IsCached(info.cacheName))
                {
                    //if we have a valid cache and have already cached the file, load it from cache
                    www = Cache.Instance.Get(info.cacheName);
                    writeToCache = false;
                }
                else
                {
                    //if we've cached info but it doesnt exist in the cache yet, make the request, cache the results
                    www = new WWW(info.url);

                    // Logs the relative path if one is known, else the full URL, with Time.time
                    // cut to whole seconds by the long cast.
                    if (!firstUncachedRequest)
                    {
                        firstUncachedRequest = true;
                        var link = info.url;
                        if (relativeAssets.ContainsKey(info.url))
                        {
                            link = relativeAssets[info.url];
                        }

                        analytics.LogEvent("USER_UPDATE", "FIRST_CACHE_MISS", link, (long)Time.time);
                        Debug.Log("First cache miss: " + link);
                    }

                }
            }
            else if (info.form != null)
            {
                //if its a POST, send through with form
                www = new WWW(info.url, info.form);
            }
            else
            {
                //if we dont have a template or a cache, just send through as normal request
                www = new WWW(info.url);
            }

            return www;
        }

        private void Finish(RequestInfo info, WWW result)
        {
            DownloadVO vo = new DownloadVO(info.url, result);

            // Removed before dispatching, so a listener or callback that requests the same URL
            // again starts a fresh download instead of joining this finished one.
            currentRequests.Remove(info.key);

            dispatcher.Dispatch("DOWNLOAD_COMPLETE", vo);

            // For a relative asset, listeners get two DOWNLOAD_COMPLETE events, first under the
            // full URL and then under the relative path. The FullCallback receives only the
            // relative-path VO.
            if (relativeAssets.ContainsKey(info.url))
            {
                DownloadVO vo2 = new DownloadVO(relativeAssets[info.url], result);
                relativeAssets.Remove(info.url);
                if (info.callback != null)
                {
                    info.callback(vo2);
                }
                dispatcher.Dispatch("DOWNLOAD_COMPLETE", vo2);
            
        }
            else if (info.callback != null)
            {
                info.callback(vo);
            }
            // A string callback gets the response text, or null on failure, and is removed after
            // one use.
            if (callbacks.ContainsKey(info.url))
            {
                if (result != null)
                {
                    callbacks[info.url](result.text);
                }
                else
                {
                    callbacks[info.url](null);
                }
                callbacks.Remove(info.url);


            }
        }
    }

}
