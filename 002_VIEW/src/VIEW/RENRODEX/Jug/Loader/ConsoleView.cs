using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// The in-game console: a text field whose submitted line (Enter) is sent as SUBMIT, and a
    /// panel (the children) shown or hidden with the console.
    /// </summary>
    public class ConsoleView : View
    {
        public const string SUBMIT = "SUBMIT";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public UIInput input;

        public void init()
        {
            if (input == null)
            {
                Debug.LogError("Must provide a UIInput to " + GetType());
                return;
            }
            EventDelegate.Add(input.onSubmit, OnSubmit);
        }

        /// <summary>
        /// The field is emptied for the next line; an empty line is not sent.
        /// </summary>
        private void OnSubmit()
        {
            string line = input.value.Trim();
            input.value = string.Empty;
            if (line.Length > 0)
            {
                dispatcher.Dispatch(SUBMIT, line);
            }
        }

        public void SetVisible(bool visible)
        {
            foreach (Transform t in transform)
            {
                NGUITools.SetActive(t.gameObject, visible);
            }
            if (input != null)
            {
                input.isSelected = visible;
            }
        }
    }
}
