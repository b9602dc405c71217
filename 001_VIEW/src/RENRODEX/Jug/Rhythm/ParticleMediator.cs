/*
 * Initializes the particle view, fires one shower immediately on registration, then fires another
 * each time MODEL_PARTICLE_SHOWER is dispatched, and removes that listener when the mediator is
 * removed.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ParticleMediator : EventMediator
    {
        [Inject] public ParticleView view { get; set; }

        public override void OnRegister()
        {
            view.init();

            dispatcher.AddListener("MODEL_PARTICLE_SHOWER", OnParticleShower);
            OnParticleShower();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener("MODEL_PARTICLE_SHOWER", OnParticleShower);
        }

        private void OnParticleShower()
        {
            view.ParticleShower();
        }
    }
}
