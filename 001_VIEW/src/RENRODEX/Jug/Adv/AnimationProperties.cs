using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Timing of a triggered animation, set on the art contract that names the animation. A value
    /// of zero keeps the animator's own timing.
    /// </summary>
    public class AnimationProperties : MonoBehaviour
    {
        /// <summary>How long the triggered clip plays, in seconds.</summary>
        public float animationLength;

        /// <summary>Cross-fade time back to idle when the clip ends, in seconds.</summary>
        public float transitionToIdleDuration;
    }
}
