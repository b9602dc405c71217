/*
 * Flips showLogWindow on the loader model. While showConsole is true it returns and leaves the
 * flag unchanged.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ToggleLogWindowCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoaderModel model { get; set; }

        public override void Execute()
        {
            if (model.showConsole)
            {
                return;
            }
            model.showLogWindow = !model.showLogWindow;
        }
    }
}
