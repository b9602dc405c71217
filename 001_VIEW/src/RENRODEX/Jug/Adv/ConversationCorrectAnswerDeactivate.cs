using System;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// On the "CorrectAnswer" sparkle under an answer button: once shown it stays up for duration
    /// seconds, then hides itself and calls effectComplete (ConversationUIView.EffectComplete).
    /// </summary>
    public class ConversationCorrectAnswerDeactivate : MonoBehaviour
    {
        public float duration = 1f;

        public Action effectComplete;

        private float elapsed;

        void OnEnable()
        {
            elapsed = 0f;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed < duration)
            {
                return;
            }

            gameObject.SetActive(false);
            Action done = effectComplete;
            effectComplete = null;
            if (done != null)
            {
                done();
            }
        }
    }
}
