/*
 * Logs a warning headed "LONG LOAD", followed on a new line by the text from
 * LoadMonitor.main.getLog().
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ReportLongLoadCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoaderModel model { get; set; }

        public override void Execute() {
            Debug.LogWarning("LONG LOAD\r\n" + LoadMonitor.main.getLog());
        }
    }
}
