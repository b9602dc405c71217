/*
 * Turns presses, clicks and drags on the camera object into game events. init caches the
 * CamControl and OrbitalCam components and makes this object NGUI's fallback target, so each press
 * dispatches UI_EVENT. A click in DEFAULT or FOLLOW mode then either raycasts for a touch tag and
 * records it in Globals, or finds the nearest solid surface and dispatches CLICK_NAVIGATE with
 * that point. SetInfo switches the camera and stores the mode that gates clicks, and it needs init
 * to have run first.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    using UnityEngine;
    using strange.extensions.mediation.impl;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using VIEW.RENRODEX.Common.Model;
    using VIEW.RENRODEX.ACC;
    using VIEW.RENRODEX.Jug.Common.Progress.Tutorials;

    public class CamView : View
    {

        public static readonly string CLICK_NAVIGATE = "CLICK_NAVIGATE";
        public static readonly string UI_EVENT = "UI_EVENT";

        private CamType camType;
        private OrbitalCam orbCam;
        private CamControl camControl;

        public CamView()
        {
        }

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        internal void init()
        {
            camControl = GetComponent<CamControl>();
            camControl.init();

            orbCam = GetComponent<OrbitalCam>();

            // fallThrough sends NGUI events that hit no other UI object to this game object, and
            // the static onPress hook sees every press on any object.
            UICamera.fallThrough = gameObject;
            UICamera.onPress += OnCatchAllPress;
        }

        private void OnCatchAllPress(GameObject go, bool isPressed)
        {
            // Only the press-down edge dispatches, so one tap yields one UI_EVENT.
            if (isPressed)
            {
                UIEvent();
            }
        }

        public void SetInfo(ActorVO target, Transform optionalPosition = null, CamType type = CamType.DEFAULT)
        {
            camControl.Switch(target, optionalPosition, type);
            camType = type;
        }

        public void SetFaceCameraPosition(Vector2 center)
        {
            CamControl cc = GetComponent<CamControl>();
            cc.SetFaceCamPosition(center);
        }

        private void UIEvent()
        {
            dispatcher.Dispatch(UI_EVENT);
        }

        private void OnDragEnd()
        {
            // Drag input is forwarded only when an OrbitalCam component exists, but UI_EVENT is
            // sent either way.
            if (orbCam != null)
            {
                orbCam.ProcessDragEnd();
            }
            UIEvent();
        }
        private void OnDrag(Vector2 v)
        {
            if (orbCam != null)
            {
                orbCam.ProcessDrag(v);
            }
            UIEvent();
        }

        public void OnClick()
        {
            // UI_EVENT goes out before the mode check, so clicks in other camera modes still count
            // as UI activity.
            UIEvent();

            if (camType != CamType.DEFAULT && camType != CamType.FOLLOW)
            {
                return;
            }

            if (Globals.Instance.Get<bool>("runtime.touchtag.enabled"))
            {
                ClickTag();
            }
            else
            {
                ClickNavigate();
            }
        }

        private void ClickNavigate()
        {
            Vector2 mousePos = UICamera.lastEventPosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            // RaycastAll does not return hits in distance order, so the loop keeps the nearest
            // non-trigger hit itself. For hits at distances 3 (trigger), 12 and 8, it ends with 8.
            // The cast stops at 100 units, and when nothing solid lies within that range no event
            // is sent.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100);
            RaycastHit closestHit = new RaycastHit();
            bool assigned = false;
            foreach (RaycastHit hit in hits)
            {
                if (!hit.collider.isTrigger)
                {
                    if (!assigned)
                    {
                        closestHit = hit;
                        assigned = true;
                    }
                    else if (hit.distance < closestHit.distance)
                    {
                        closestHit = hit;
                    }
                }
            }

            if (assigned)
            {        
                dispatcher.Dispatch(CLICK_NAVIGATE, closestHit.point);
            }
        }

        private void ClickTag()
        {
            Vector2 mousePos = UICamera.lastEventPosition;

            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Each Touchtag-labelled ArtCodeContract on the hit collider stores its id, shows
                // the tag and runs the tutorial and analytics steps, so with two of them the later
                // id remains. With none, the tag is hidden.
                ArtCodeContract[] tags = hit.collider.GetComponents<ArtCodeContract>();
                bool showTouchtag = false;
                for (int i = 0; i < tags.Length; i++)
                {
                    if (tags[i].label == ArtLabels.Touchtag)
                    {
                        Globals.Instance.Set("runtime.touchtag.id", tags[i].id);
                        Dispatcher.Instance.Dispatch("SHOW_TOUCH_TAG");
                        showTouchtag = true;
                        Globals.Instance.Set("runtime.touchtag.3dpos", hit.point);

                        AdvanceTouchTagTutorial();
                        SendTouchTagAnalytics();
                    }
                }

                if (!showTouchtag)
                {
                    Dispatcher.Instance.Dispatch("HIDE_TOUCH_TAG");
                }
            }
            else
            {
                // A miss counts as tapping the sky: a fixed id is stored and the tag is anchored
                // 1000 units along the ray.
                Globals.Instance.Set("runtime.touchtag.id", "sky_n");
                Dispatcher.Instance.Dispatch("SHOW_TOUCH_TAG");
                Globals.Instance.Set("runtime.touchtag.3dpos", ray.GetPoint(1000));
                AdvanceTouchTagTutorial();
                SendTouchTagAnalytics();
            }

            // The found flag key joins the level name and the current touch tag id, so after a hit
            // without a touchtag it uses the id left from an earlier tap.
            Globals.Instance.Set<bool>("progress.exploreit." + Globals.Instance.Get<string>("runtime.adv.level_name") + "." + Globals.Instance.Get<string>("runtime.touchtag.id") + ".found", true);
        }

        private void AdvanceTouchTagTutorial()
        {
            // Moves the tutorial forward only from TAP_TO_CONTINUE; any other state is left
            // unchanged.
            if (Globals.Instance.Get<TagTutorialStates>("progress.tutorial.touch_tag") == TagTutorialStates.TAP_TO_CONTINUE)
            {
                Globals.Instance.Set("progress.tutorial.touch_tag", TagTutorialStates.READ_AND_DISMISS);
            }
        }

        private void SendTouchTagAnalytics()
        {
            // The runtime flag makes the first-touch screen log at most once while it stays set.
            if (!Globals.Instance.Get<bool>("runtime.touchtag.first"))
            {
                analytics.LogScreen("TouchTagFirstTouch", null);
                Globals.Instance.Set("runtime.touchtag.first", true);
            }
        }
    }
}
