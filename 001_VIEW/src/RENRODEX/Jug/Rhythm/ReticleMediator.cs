/*
 * Only initializes the reticle view on registration; it subscribes to nothing, so OnRemove has
 * nothing to undo.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ReticleMediator : EventMediator
    {
        [Inject] public ReticleView view { get; set; }
        [Inject] public IRhythmModel model { get; set; }

        public override void OnRegister()
        {
            view.init();
        }

        public override void OnRemove()
        {
        }
    }
}
