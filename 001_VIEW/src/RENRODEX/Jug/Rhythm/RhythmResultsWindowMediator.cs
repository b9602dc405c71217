/*
 * Passes its injected results window view to the base class's OnRegister and OnRemove overloads.
 */
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmResultsWindowMediator : ConfirmBaseMediator 
    {
        [Inject] public RhythmResultsWindowView view { get; set; }

        public override void OnRegister()
        {
            base.OnRegister(view);
        }

        public override void OnRemove()
        {
            base.OnRemove(view);
        }
    }
}
