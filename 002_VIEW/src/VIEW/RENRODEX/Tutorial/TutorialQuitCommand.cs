/*
 * Announces that the tutorial module is done. It dispatches MODULE_COMPLETE with a two-entry array
 * holding the event name and the module name.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialQuitCommand : EventCommand
    {
        [Inject]
        public ITutorialModel model { get; set; }

        public override void Execute()
        {
            Debug.Log("Quiting " + model.moduleName);

			dispatcher.Dispatch("MODULE_COMPLETE", new string[] {"MODULE_COMPLETE", model.moduleName});
        }
    }
}
