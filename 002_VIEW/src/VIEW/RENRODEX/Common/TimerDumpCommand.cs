/*
 * Logs the timing service's ToString output to the Unity console and accepts only the command name
 * itself.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common {
    public class TimerDumpCommand : strange.extensions.command.impl.EventCommand {
        [Inject]
        public ITimingService timer { get; set; }

        public override void Execute() {
            string[] args = evt.data as string[];
            if(args == null || args.Length == 0) {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // Any extra argument is rejected with a usage error before anything is logged.
            if(args.Length != 1) {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0]);
                return;
            }

            Debug.Log("Timing Info:");
            Debug.Log(timer.ToString());
        }
    }
}
