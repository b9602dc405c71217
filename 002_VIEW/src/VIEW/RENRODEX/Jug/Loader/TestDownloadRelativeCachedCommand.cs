/*
 * Requests one relative path through the download service with NECESSARY importance. It expects
 * exactly the command name followed by one url.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class TestDownloadRelativeCachedCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IDownloadService downloadService { get; set; }

        public override void Execute()
        {
            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // With no url, or more than one, the usage line is logged and no request is made.
            if (args.Length != 2)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [url]");
                return;
            }

            string url = args[1];
            downloadService.RequestRelativePath(url, OperationImportance.NECESSARY);
        }
    }
}
