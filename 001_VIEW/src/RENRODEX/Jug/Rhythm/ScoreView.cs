/*
 * Writes text to a label and shows or hides the score's parent object; init only logs an error
 * when the label is missing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ScoreView : View
    {
        public UILabel label;
        public GameObject scoreParent;

        [Inject] public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        public void init()
        {
            if (label == null)
            {
                Debug.LogError("Must provide a label refernce to " + GetType());
                return;
            }
        }

        public void SetText(string text)
        {
            label.text = text;
        }

        public void SetVisible(bool visible)
        {
            NGUITools.SetActiveSelf(scoreParent, visible);
        }
    }
}
