/*
 * Requests one sheet by relative path with NECESSARY_CANCELABLE importance. It needs exactly the
 * command name and a sheet id.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class TestDownloadRelativeSheetCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ISpreadsheetDownloadService service { get; set; }

        public override void Execute()
        {
            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // A missing or extra sheet id logs the usage line, and nothing is requested.
            if (args.Length != 2)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [sheet id]");
                return;
            }

            string url = args[1];
            service.RequestRelativePath(url, OperationImportance.NECESSARY_CANCELABLE);
        }
    }
}
