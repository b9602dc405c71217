/*
 * Keeps a UI element pinned to the screen position of a 3D point stored in Globals, converting it
 * every frame from world space to NGUI local coordinates. SHOW_TOUCH_TAG and HIDE_TOUCH_TAG
 * messages activate or deactivate it. Turning the touch-tag setting off hides it if it is shown,
 * but turning the setting on does not show it.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv {
    public class TouchTagView : MonoBehaviour {
        private bool shown = true;
        void Start()
        {
            Dispatcher.Instance.AddListener(Messages.SHOW_TOUCH_TAG, Show);
            Dispatcher.Instance.AddListener(Messages.HIDE_TOUCH_TAG, Hide);
            Globals.Instance.AddListener(SheetHeaders.RUNTIME_TOUCHTAG_ENABLED, (Globals.OnChange<bool>)OnTouchEnabled, true);
        }

        private void Show()
        {
            shown = true;
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            shown = false;
            // Moving it far off screen before deactivating keeps it out of view if it is
            // reactivated before Update repositions it.
            transform.localPosition = new Vector3(-10000, -10000, 0);
            gameObject.SetActive(false);
        }

        private void OnTouchEnabled(bool enabled)
        {
            if(shown && !enabled)
            {
                Hide();
            }
        }

        void Update()
        {
            Vector3 pos = Globals.Instance.Get<Vector3>(SheetHeaders.RUNTIME_TOUCHTAG_3DPOS);
            Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);

            if (screenPos.z < 0) // Behind camera view, so put it offscreen
            {
                screenPos = new Vector3(-1000, -1000, 0);
            }

            // Screen pixels are re-centered on the middle of the screen and scaled by the first
            // UIRoot's pixel size adjustment: on a 1920x1080 screen, a point at (960, 540) maps to
            // (0, 0).
            float ratio = UIRoot.list[0].pixelSizeAdjustment;
            Vector3 newPos = ratio * 
                new Vector3(screenPos.x - (float)Screen.width / 2.0f, screenPos.y - (float)Screen.height / 2.0f, 0);
            
            transform.localPosition = newPos;
        }
    }
}
