/*
 * Flips showStats on the loader model and logs the new state. Each run reverses the previous one.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class StatsToggleCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoaderModel model { get; set; }

        public override void Execute() {
            model.showStats = !model.showStats;

            if (model.showStats) {
                Debug.Log("Showing stats.");
            } else {
                Debug.Log("Hiding stats.");
            }
        }
    }
}
