/*
 * Downloads and applies a patch pack from the URLs given as args. The command retains itself,
 * listens for DOWNLOAD_COMPLETE and requests the pack under patchPackId. The handler ignores other
 * ids, then releases, unhooks and logs either the blob or an error.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class TestPatchesCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IJSONBlobPatchesDownloadService dlPatches { get; set; }

        /// <summary>
        /// This id links completion events to this request. Completions with any other id are
        /// ignored.
        /// </summary>
        private string patchPackId = "Test Patch DL";

        public override void Execute()
        {

            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }
            if (args.Length < 2)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [url]...");
                return;
            }

            // Example: {"cmd","u1","u2"} gives urls {"u1","u2"}. At least one url is required.
            string[] urls = new string[args.Length - 1];
            for (int i = 0; i < urls.Length; i++)
            {
                urls[i] = args[i + 1];
            }

            Retain();
            // The listener is added before Request, so a completion raised during the call is
            // caught.
            dlPatches.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
            dlPatches.Request(urls, patchPackId, null);
        }

        private void OnDownloadComplete(IEvent evt)
        {
            JSONBlobVO blob = evt.data as JSONBlobVO;
            // Data that is not a JSONBlobVO, or has another id, leaves the listener in place for
            // later events.
            if (blob != null && blob.id == patchPackId)
            {
                Release();
                dlPatches.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
                // A null blob is the failure signal. Otherwise the blob itself is logged.
                if (blob.blob == null)
                {
                    Debug.LogError("An error occurred while trying to download/patch items.");
                }
                else
                {
                    Debug.Log(blob.blob);
                }
            }
        }
    }
}
