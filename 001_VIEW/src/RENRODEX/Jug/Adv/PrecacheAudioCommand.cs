/*
 * Downloads, one at a time, every instruction audio clip the current activity's script could play,
 * so later playback can use the cache. Execute queues all eight URL variants of each script
 * content entry, skipping empty, repeated and already cached ones, then starts the chain. Each
 * matching DOWNLOAD_COMPLETE triggers the next request. When the queue empties or a QUIT event
 * sets abort, Finish unhooks both listeners, dispatches MODEL_PRECACHE_AUDIO_COMPLETE and releases
 * the command. When precaching is off in the environment, Execute returns at once and dispatches
 * nothing.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class PrecacheAudioCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IAudioDownloadService service { get; set; }
        [Inject]
        public ICacheHelperService cacheHelperService { get; set; }
        [Inject]
        public EnvModel env { get; set; }

        /// <summary>
        /// Relative URLs already considered, so a clip shared by several steps or variants is
        /// looked at once.
        /// </summary>
        private HashSet<string> audioSet = new HashSet<string>();
        /// <summary>
        /// Full URLs queued by this command; completion events for any other download are ignored.
        /// </summary>
        private HashSet<string> currentRequests = new HashSet<string>();

        private Queue<string> urlQueue = new Queue<string>();

        // Break out mechanism if the player leaves the activity.
        private bool abort;

        public PrecacheAudioCommand() : base() { }

        public override void Execute()
        {
            if (!env.precacheAudio)
            {
                return;
            }

            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            // Retain keeps the command alive after Execute returns so its listeners can still run;
            // in this class only Finish releases it.
            Retain();

            // Go through all content in this activity. For each step, queue the appropriate
            // audio of the instructions, depending on whether we're using native or foreign
            // yielding and autonext clicks.
            foreach (KeyValuePair<string, ScriptContentVO> pair in model.scriptContent)
            {
                ScriptContentVO content = pair.Value;

                // Download all possible combinations of content. We don't know which audio the user
                // will pick when clicking through.
                QueueAudio(content.audioURLInstructed(true, false), false);
                QueueAudio(content.audioURLInstructed(false, true), false);
                QueueAudio(content.audioURLInstructed(true, true), false);
                QueueAudio(content.audioURLInstructed(false, false), false);

                // The same four flag combinations are queued again from the native audio URLs,
                // which get the native prefix in QueueAudio.
                QueueAudio(content.audioURLNative(true, false), true);
                QueueAudio(content.audioURLNative(false, true), true);
                QueueAudio(content.audioURLNative(true, true), true);
                QueueAudio(content.audioURLNative(false, false), true);
            }

            base.dispatcher.AddListener(RENRODEXAppEvents.QUIT, OnQuit);
            // With nothing queued, this finishes at once and still dispatches the complete event.
            DownloadNext();
        }

        private void QueueAudio(string url, bool native)
        {
            // Repeats are checked on the relative URL before any prefix is added, so a relative
            // path returned by both an instructed and a native variant is queued only under the
            // prefix of the first call.
            if (string.IsNullOrEmpty(url) || audioSet.Contains(url))
            {
                return;
            }

            audioSet.Add(url);

            string prefix = model.configValues.audio_url_prefix + "/";

            if (native)
            {
                prefix = model.configValues.audio_url_prefix_native + "/";
            }

            // With prefix "audio" and url "s1.ogg", the full URL is "audio/s1.ogg". A cached clip
            // is still recorded in audioSet but is never queued.
            string fullUrl = prefix + url;

            if (cacheHelperService.IsAudioCached(fullUrl))
            {
                return;
            }

            currentRequests.Add(fullUrl);
            urlQueue.Enqueue(fullUrl);
        }

        private void DownloadNext()
        {
            // Abort takes effect only at the next completion; the request already in flight is not
            // cancelled.
            if (abort || urlQueue.Count == 0)
            {
                Finish();
                return;
            }

            service.RequestRelativePath(urlQueue.Dequeue());
        }

        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO result = evt.data as DownloadVO;
            if (result == null)
            {
                return;
            }

            string url = result.url;
            if (currentRequests.Contains(url) == false)
            {
                return;
            }

            // Requests run one at a time, so each matching completion moves the chain forward by
            // exactly one download.
            currentRequests.Remove(url);

            DownloadNext();
        }

        private void Finish()
        {
            base.dispatcher.RemoveListener(RENRODEXAppEvents.QUIT, OnQuit);
            service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            dispatcher.Dispatch(AdvEvents.MODEL_PRECACHE_AUDIO_COMPLETE);
            Release();
        }

        private void OnQuit()
        {
            abort = true;
        }

    }
}
