/*
 * Checks whether URLs or IP hosts are reachable and broadcasts a reachability event only when a
 * result flips. Each start method builds one WatchdogParams per key, registers a timer callback
 * with the refresh interval and stores the same object in the watching dictionary. Each callback
 * starts a coroutine on the context view that pings or downloads, then writes isReachable back
 * into that shared object. GetReachability reads the last stored result. Because isReachable
 * starts false, the first successful check dispatches an event, while a first failure does not.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Common
{
    public class WatchdogEvent
    {
        public const string REACHABILITY_CHANGED = "REACHABILITY_CHANGED";
    }
    public class WatchdogStatus
    {
        public string key { get; set; }
        public string reachabilityError { get; set; }
        public bool isReachable { get; set; }
    }
    public class WatchdogParams
    {
        public string key { get; set; }
        public bool isPing { get; set; }
        public string ipAddress { get; set; }
        public string url { get; set; }
        public string responseSignature { get; set; }
        public bool isReachable { get; set; }
    }

    public class WatchdogService : IWatchdogService
    {
        [Inject]
        public IVCTModel model { get; set; }

        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public MonoBehaviour contextView { get; set; }

        [Inject]
        public IEventTimerService eventTimerService { get; set; }

        /// <summary>
        /// Keys must be unique, because Dictionary.Add throws an ArgumentException on a duplicate
        /// key.
        /// </summary>
        private Dictionary<string, WatchdogParams> watching;
        /// <summary>
        /// This is a limit in frames, not time, so the real timeout depends on frame rate; for
        /// example, 900 frames at 60 fps is about 15 seconds.
        /// </summary>
        const int PING_FAILED_FRAME_COUNT = 900;
        // Use this for initialization
        public WatchdogService()
        {
            watching = new Dictionary<string, WatchdogParams>();
        }

        //starts testing a url to see if its up.  
        //str url                   : url to test
        //[TimeSpan refreshTime]    : Time to wait between tests. Default = 30 seconds
        //[string responseSignature]: If the response does not contain this string then a reachabiliy error will be reported
        public void StartMonitoring(string key, string url, TimeSpan refreshTime = default(TimeSpan), string responseSignature = null)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(url))
            {
                Debug.LogError("WatchdogService::StartMonitoring() - key or url can not be null/empty");
                return;
            }

            // An explicit zero TimeSpan equals the default, so it also becomes 30 seconds.
            if (refreshTime.Equals(default(TimeSpan)))
            {
                refreshTime = new TimeSpan(0, 0, 30);
            }

            var wp = new WatchdogParams
            {
                key = key,
                url = url,
                responseSignature = responseSignature
            };

            // The lambda captures the same wp instance that is stored in watching, so results
            // written by check are what GetReachability returns.
            eventTimerService.Add(() => ProcessWatchdogItem(wp), refreshTime.TotalSeconds);
            watching.Add(key, wp);
        }

        public void StartPinging(string key, string ip, TimeSpan refreshTime = default(TimeSpan))
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(ip))
            {
                Debug.LogError("WatchdogService::StartPinging() - key or ip can not be null/empty");
                return;
            }

            if (refreshTime.Equals(default(TimeSpan)))
            {
                refreshTime = new TimeSpan(0, 0, 30);
            }

            var wp = new WatchdogParams
            {
                key = key,
                ipAddress = ip,
                isPing = true
            };

            eventTimerService.Add(() => ProcessWatchdogItem(wp), refreshTime.TotalSeconds);
            watching.Add(key, wp);
        }
        public void ProcessWatchdogItem(WatchdogParams wp)
        {
            // The service is not a MonoBehaviour, so it borrows the context view to run the
            // coroutine.
            contextView.StartCoroutine(check(wp));
        }

        private IEnumerator check(WatchdogParams wp)
        {
            if (wp.isPing)
            {
                int frameTries = 0;
                var p = new Ping(wp.ipAddress);
                while (!p.isDone)
                {
                    frameTries++;
                    if (frameTries > PING_FAILED_FRAME_COUNT)
                    {
                        // Leaves the loop with the ping possibly unfinished; the time check below
                        // then treats that as down.
                        break;
                    }
                    yield return new WaitForEndOfFrame();
                }

                // Unity's Ping.time is -1 until a reply arrives, so a timed-out ping counts as
                // down; a reported time of 0 is also treated as down.
                bool isUp = p.time > 0;
                bool wasUp = wp.isReachable;
                string rError = isUp ? null : "Ping timeout";

                wp.isReachable = isUp;
                // The event fires only on a transition, for example from up to down, and never on
                // repeated identical results.
                if (isUp != wasUp)
                {
                    dispatcher.Dispatch(WatchdogEvent.REACHABILITY_CHANGED,
                        new WatchdogStatus
                        {
                            key = wp.key,
                            isReachable = isUp,
                            reachabilityError = rError
                        }
                    );
                }
            }
            else
            {
                WWW www = new WWW(wp.url);
                // Suspends the coroutine until the download completes or fails.
                yield return www;

                bool isUp = false;
                bool wasUp = wp.isReachable;

                string rError = null;
                if (!string.IsNullOrEmpty(www.error))
                {
                    rError = www.error;
                }
                else if (www.size == 0)
                {
                    rError = "Content has 0 length";
                }
                // The signature test runs even when an error was already recorded, and its message
                // replaces the earlier one.
                if (!string.IsNullOrEmpty(wp.responseSignature) && !www.text.Contains(wp.responseSignature))
                {
                    rError = "Signature mismatched.  Received: " + www.text;
                }
                // The host counts as up only when none of the three checks set an error.
                if (rError == null)
                {
                    isUp = true;
                }

                wp.isReachable = isUp;
                if (isUp != wasUp)
                {
                    dispatcher.Dispatch(WatchdogEvent.REACHABILITY_CHANGED,
                        new WatchdogStatus
                        {
                            key = wp.key,
                            isReachable = isUp,
                            reachabilityError = rError
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Returns false both for an unknown key and for a key whose first check has not yet
        /// succeeded.
        /// </summary>
        public bool GetReachability(string key)
        {
            if (watching.ContainsKey(key))
            {
                return watching[key].isReachable;
            }
            else
            {
                Debug.LogWarning("WatchdogService::GetReachability(" + key + "): key not found");
                return false;
            }
        }
    }
}
