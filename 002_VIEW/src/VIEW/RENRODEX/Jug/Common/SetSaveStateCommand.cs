/*
 * Replaces the persisted state with the text from the event's argument array, then dispatches
 * MODEL_RESOURCE_CHANGED on the cross-context dispatcher.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class SetSaveStateCommand : EventCommand
    {
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        public override void Execute()
        {
            string[] args = evt.data as string[];
            // Element 0 is skipped and the rest are joined with single spaces, so {"cmd", "a",
            // "b"} becomes "a b".
            PersistenceModel.main.setFullStateString(string.Join(" ", args, 1, args.Length - 1));
            crossDispatcher.Dispatch("MODEL_RESOURCE_CHANGED");
        }
    }
}
