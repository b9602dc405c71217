/*
 * Shows a frames-per-second readout computed from Unity's smoothed frame time. Visibility is
 * switched by activating or deactivating the child objects.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class StatsWindowView : View
    {
        public UILabel fps;
        public void init()
        {
            if (fps == null)
            {
                Debug.LogError("Must provide UILabel for fps.");
            }
        }

        private void Update()
        {
            // Example: a smoothDeltaTime of 0.0167 gives 59.88, which the int cast truncates to
            // 59.
            fps.text = ((int)(1.0f/Time.smoothDeltaTime)).ToString();
        }

        public void SetVisible(bool visible)
        {
            foreach (Transform t in transform)
            {
                NGUITools.SetActive(t.gameObject, visible);
            }
        }
    }
}
