using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Full-screen fade: fadeOutTween takes the screen to solid, fadeInTween back to transparent.
    /// FadeView listens to their onFinished.
    /// </summary>
    public class Fade : MonoBehaviour
    {
        public UITweener fadeInTween;
        public UITweener fadeOutTween;

        public void FadeIn()
        {
            fadeOutTween.enabled = false;
            fadeInTween.ResetToBeginning();
            fadeInTween.PlayForward();
        }

        public void FadeOut()
        {
            fadeInTween.enabled = false;
            fadeOutTween.ResetToBeginning();
            fadeOutTween.PlayForward();
        }
    }
}
