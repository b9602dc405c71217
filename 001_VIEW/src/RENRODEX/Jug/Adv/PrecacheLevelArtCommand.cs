/*
 * Downloads the activity's avatar, level and dynamic skybox bundles ahead of time, one after
 * another, when the environment enables level art precaching. Execute queues whichever of the
 * three config URLs are set and not yet cached, and each matching DOWNLOAD_COMPLETE then asks for
 * the next. The chain stops when the queue empties, QUIT sets abort, or the model's loading
 * sequence has started. A completed download with no www object ends the chain and dispatches
 * ActivityEvent.DIE.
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
    public class PrecacheLevelArtCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService service { get; set; }
        [Inject]
        public ICacheHelperService cacheHelperService { get; set; }
        [Inject]
        public EnvModel env { get; set; }

        private Queue<string> urlQueue = new Queue<string>();

        // Break out mechanism if the player leaves the activity.
        private bool abort;
        /// <summary>
        /// Only one download is in flight at a time, so this single URL identifies which completion
        /// belongs to this command.
        /// </summary>
        private string currentUrl = null;

        public PrecacheLevelArtCommand() : base() { }

        public override void Execute()
        {
            if (!env.precacheLevelArt)
            {
                return;
            }
            
            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            Retain();

            // The queue order is avatar, level, skybox; empty or already cached URLs are left out.
            if (!String.IsNullOrEmpty(model.configValues.avatar_url) && !cacheHelperService.IsCached(model.configValues.avatar_url))
            {
                urlQueue.Enqueue(model.configValues.avatar_url);
            }

            if (!String.IsNullOrEmpty(model.configValues.level_url) && !cacheHelperService.IsCached(model.configValues.level_url))
            {
                urlQueue.Enqueue(model.configValues.level_url);
            }

            if (!String.IsNullOrEmpty(model.configValues.skybox_dynamic_url) && !cacheHelperService.IsCached(model.configValues.skybox_dynamic_url))
            {
                urlQueue.Enqueue(model.configValues.skybox_dynamic_url);
            }

            base.dispatcher.AddListener(RENRODEXAppEvents.QUIT, OnQuit);
            DownloadNext();
        }

        private void DownloadNext()
        {
            // Precaching stops once model.loadingSequenceStarted is set; a request already in
            // flight is not cancelled.
            if (abort || urlQueue.Count == 0 || model.loadingSequenceStarted)
            {
                Finish();
                return;
            }

            currentUrl = urlQueue.Dequeue();
            service.RequestRelativePath(currentUrl, OperationImportance.NOT_NECESSARY);
        }

        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO result = evt.data as DownloadVO;
            if (result == null)
            {
                return;
            }

            string url = result.url;
            if (url != currentUrl)
            {
                return;
            }

            // A null www is treated as a failed download: listeners are removed and the command
            // released before ActivityEvent.DIE is dispatched.
            if (result.www == null)
            {
                Finish();
                dispatcher.Dispatch(ActivityEvent.DIE);
                return;
            }

            DownloadNext();
        }

        /// <summary>
        /// Unlike the audio, face animation and object precache commands, this Finish dispatches no
        /// completion event.
        /// </summary>
        private void Finish()
        {
            base.dispatcher.RemoveListener(RENRODEXAppEvents.QUIT, OnQuit);
            service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            Release();
        }

        private void OnQuit()
        {
            abort = true;
        }
    }
}
