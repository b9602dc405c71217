/*
 * Exposes a settable granular state, setup from an AdvModel, and a read-only event dispatcher for
 * listeners.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
    /**
     * IAdvControl
     * 
     * Control-level logic for ADV.
     */

    public interface IAdvControl
    {
        AdvGranularState state { get; set; }
        void Initialize(AdvModel m);
        IEventDispatcher dispatcher { get; }
    }

}
