/*
 * Rebroadcasts the triggering event as AdvEvents.FREEZE_PLAYER on the shared dispatcher, with no
 * payload.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class FreezePlayerCommand :strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(AdvEvents.FREEZE_PLAYER);
        }
    }
}
