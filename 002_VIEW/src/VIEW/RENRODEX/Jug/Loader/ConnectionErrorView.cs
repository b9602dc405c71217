/*
 * Holds the connection error screen's panels and buttons, set as inspector fields. init hooks each
 * button's click to dispatch its string event on the injected dispatcher, where the mediator
 * listens. The Set methods only toggle panels and leave the choice of which one shows to the
 * caller.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// The boot's error panels: a connection failure (Retry), a forced update (Update only) and a
    /// suggested update (Update or Confirm to go on with this version). Each button click is sent
    /// as its event.
    /// </summary>
    public class ConnectionErrorView : View
    {
        public const string RETRY = "RETRY";
        public const string UPDATE = "UPDATE";
        public const string CONFIRM = "CONFIRM";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public GameObject connectionFailurePanel;
        public GameObject forceUpdatePanel;
        public GameObject suggestUpdatePanel;

        public UIButton retryButton;
        public UIButton forceUpdateButton;
        public UIButton suggestUpdateButton;
        public UIButton confirmButton;

        public void init()
        {
            Add(retryButton, RETRY);
            Add(forceUpdateButton, UPDATE);
            // Both update buttons send the same UPDATE event, so forced and suggested updates
            // share one handler.
            Add(suggestUpdateButton, UPDATE);
            Add(confirmButton, CONFIRM);
        }

        private void Add(UIButton button, string evt)
        {
            // A missing button is logged and skipped, and the other buttons are still wired.
            if (button == null)
            {
                Debug.LogError("Must provide the " + evt + " button to " + GetType());
                return;
            }
            // The lambda captures evt per call, so each button dispatches its own event name.
            EventDelegate.Add(button.onClick, () => dispatcher.Dispatch(evt));
        }

        public void SetConnectionFailure(bool show)
        {
            SetActive(connectionFailurePanel, show);
        }

        public void SetForceUpdate(bool show)
        {
            SetActive(forceUpdatePanel, show);
        }

        public void SetSuggestUpdate(bool show)
        {
            SetActive(suggestUpdatePanel, show);
        }

        private void SetActive(GameObject panel, bool show)
        {
            // An unassigned panel is skipped without a log, unlike a missing button in Add.
            if (panel != null)
            {
                NGUITools.SetActive(panel, show);
            }
        }
    }
}
