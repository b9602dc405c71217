/*
 * Downloads, one at a time, the face animation files the current activity's script content could
 * use, skipping any already cached. Execute queues eight URL variants per content entry, filtering
 * out empty and repeated names and names with certain four-character prefixes. It then starts a
 * chain in which each matching DOWNLOAD_COMPLETE requests the next file. An empty queue or a QUIT
 * event leads to Finish, which removes both listeners, dispatches
 * MODEL_PRECACHE_FACE_ANIMATIONS_COMPLETE and releases the command. When the environment disables
 * this precaching, Execute returns and dispatches nothing.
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
    public class PrecacheFaceAnimationsCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService service { get; set; }
        [Inject]
        public ICacheHelperService cacheHelperService { get; set; }
        [Inject]
        public EnvModel env { get; set; }

        /// <summary>
        /// Relative animation names already accepted; repeats across steps and variants are
        /// skipped.
        /// </summary>
        private HashSet<string> faceAnimsSet = new HashSet<string>();
        /// <summary>
        /// Full URLs this command queued; DOWNLOAD_COMPLETE events for other files are ignored.
        /// </summary>
        private HashSet<string> currentRequests = new HashSet<string>();

        private Queue<string> urlQueue = new Queue<string>();

        // Break out mechanism if the player leaves the activity.
        private bool abort;

        public PrecacheFaceAnimationsCommand() : base() { }

        public override void Execute()
        {
            if (!env.precacheFaceAnimations)
            {
                return;
            }

            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            // Keeps the command alive for its listeners until Finish releases it.
            Retain();

            // Go through all content in this activity. For each step, queue the appropriate
            // face animations of the instructions, depending on whether we're using native or foreign
            // yielding and autonext clicks.
            foreach (KeyValuePair<string, ScriptContentVO> pair in model.scriptContent)
            {
                ScriptContentVO content = pair.Value;

                // Download all possible combinations of content. We don't know which audio the user
                // will pick when clicking through.
                QueueAnim(content.faceAnimURLInstructed(true, false), false);
                QueueAnim(content.faceAnimURLInstructed(false, true), false);
                QueueAnim(content.faceAnimURLInstructed(true, true), false);
                QueueAnim(content.faceAnimURLInstructed(false, false), false);

                // The native variants get the native prefix in QueueAnim.
                QueueAnim(content.faceAnimURLNative(true, false), true);
                QueueAnim(content.faceAnimURLNative(false, true), true);
                QueueAnim(content.faceAnimURLNative(true, true), true);
                QueueAnim(content.faceAnimURLNative(false, false), true);

            }

            base.dispatcher.AddListener(RENRODEXAppEvents.QUIT, OnQuit);
            DownloadNext();
        }

        private void QueueAnim(string url, bool native)
        {
            // Check if string is empty or we've already added it for download
            if (string.IsNullOrEmpty(url) || faceAnimsSet.Contains(url))
            {
                return;
            }

            // Check for missing valid content
            if( url.Length <= 3
                || url.Substring(0, 4) == "p_f_"
                || url.Substring(0, 4) == "p_m_"
                || url.Substring(0, 4).ToLower() == "m_ia"
                || url.Substring(0, 4).ToLower() == "f_ia")
            {
                return;
            }

            faceAnimsSet.Add(url);

            string prefix = model.configValues.face_anim_url_prefix;
            if (native)
            {
                prefix = model.configValues.face_anim_url_prefix_native;
            }

            // Unlike the audio URLs, no slash is inserted: the prefix, name and extension are
            // joined directly, so the prefix must carry its own separator. For example, "anims/",
            // "s1" and ".x" give "anims/s1.x".
            string fullUrl = prefix + url + env.faceAnimFileExtension;

            if (cacheHelperService.IsFaceAnimCached(fullUrl))
            {
                return;
            }

            currentRequests.Add(fullUrl);
            urlQueue.Enqueue(fullUrl);
        }

        private void DownloadNext()
        {
            // A QUIT stops the chain at the next completion; the request in flight is not
            // cancelled.
            if (abort || urlQueue.Count == 0)
            {
                Finish();
                return;
            }

            // Each file is requested at NOT_NECESSARY importance, and the next one is asked for
            // only after this one's completion arrives.
            service.RequestRelativePath(urlQueue.Dequeue(), OperationImportance.NOT_NECESSARY);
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

            currentRequests.Remove(url);

            DownloadNext();
        }

        private void Finish()
        {
            base.dispatcher.RemoveListener(RENRODEXAppEvents.QUIT, OnQuit);
            service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            dispatcher.Dispatch(AdvEvents.MODEL_PRECACHE_FACE_ANIMATIONS_COMPLETE);
            Release();
        }

        private void OnQuit()
        {
            abort = true;
        }

    }
}
