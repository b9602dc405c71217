/*
 * Emits a fixed burst of particleCount particles from the assigned ParticleSystem on each
 * ParticleShower call; init only checks that an emitter is assigned and logs an error if it is
 * not.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ParticleView : View
    {
        public ParticleSystem particleEmitter;
        public int particleCount;

        [Inject] public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        public void init()
        {
            if (particleEmitter == null)
            {
                Debug.LogError("Must provide a ParticleEmitter refernce to " + GetType());
                return;
            }
        }

        public void ParticleShower()
        {
            particleEmitter.Emit(particleCount);
        }
    }
}
