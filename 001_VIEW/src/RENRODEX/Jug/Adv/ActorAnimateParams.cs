/*
 * Carries one actor animation request: its type, target actor, clip, ambient data and properties.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ActorAnimateParams
    {
        public ActorAnimateType type;
        public ActorVO actor;
        public AnimationClip clip;
        public AmbientAnimationVO ambientAnimVO;
        public AnimationProperties properties;
    }
}
