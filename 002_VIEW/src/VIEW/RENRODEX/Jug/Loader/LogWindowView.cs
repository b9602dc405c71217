/*
 * Renders log entries into an NGUI label as a color-tagged text buffer, filtered by the info,
 * warning and error toggles on the attached LogWindowHelper. Changing any toggle dispatches
 * REFRESH to the mediator, which clears the view and re-adds the full log, so filters also apply
 * to earlier entries. init must run before any other call, because it creates the buffer and finds
 * the helper. Text reaches the label only while visible, and is trimmed to the last env.maxLogSize
 * characters at a line boundary.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Text;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class LogWindowView : View
    {
        public static readonly string REFRESH = "REFRESH";

        [Inject]
        public IEventDispatcher dispatcher{ get; set; }

        [Inject]
        public EnvModel env{ get; set; }

        private LogWindowHelper logWindowHelper;
        private StringBuilder logBuilder;
        private bool visible;

        public void init()
        {
            logBuilder = new StringBuilder();
            logWindowHelper = GetComponent<LogWindowHelper>();
            EventDelegate.Add(logWindowHelper.info.onChange, Refresh);
            EventDelegate.Add(logWindowHelper.warning.onChange, Refresh);
            EventDelegate.Add(logWindowHelper.error.onChange, Refresh);
        }

        public void Clear()
        {
            logBuilder = new StringBuilder();
            logWindowHelper.label.text = string.Empty;
        }

        /// <summary>
        /// Replaces the current contents rather than appending, so repeated calls with the full log
        /// do not duplicate lines.
        /// </summary>
        public void AddLogs(LogVO[] logs)
        {
            Clear();

            for (int i = 0; i < logs.Length; ++i)
            {
                AddMessage(logs[i].message, logs[i].errorLevel);
            }
        }

        public void AddMessage(string message, LogVO.ErrorLevel errorLevel)
        {
            // A message whose level has its toggle switched off is dropped before anything is
            // appended.
            if (errorLevel == LogVO.ErrorLevel.ERROR && !logWindowHelper.error.value)
            {
                return;
            }

            if (errorLevel == LogVO.ErrorLevel.WARNING && !logWindowHelper.warning.value)
            {
                return;
            }

            if (errorLevel == LogVO.ErrorLevel.INFO && !logWindowHelper.info.value)
            {
                return;
            }

            // The prefixes are NGUI color tags. Only WARNING and ERROR override the default.
            string color = "[000000]";

            switch (errorLevel)
            {
                case LogVO.ErrorLevel.WARNING:
                    color = "[0000CC]";
                    break;

                case LogVO.ErrorLevel.ERROR:
                    color = "[CC0000]";
                    break;
            }

            logWindowHelper.scrollView.ResetPosition();
            string visibleEnter = "\n";
            // A line break is appended only when the message doesn't already end with one. An
            // empty message adds just its color tag.
            if (message.Length == 0 || message[message.Length - 1] == '\n')
            {
                visibleEnter = string.Empty;
            }

            logBuilder.Append(color + message + visibleEnter);
            UpdateUIText();
        }

        public void SetVisible(bool _visible)
        {
            visible = _visible;

            // Only child objects are toggled, so this component's own GameObject stays active and
            // keeps receiving calls while hidden.
            foreach (Transform t in transform)
            {
                NGUITools.SetActive(t.gameObject, visible);
            }

            logWindowHelper.scrollView.ResetPosition();
            UpdateUIText();
        }

        public void Refresh()
        {
            dispatcher.Dispatch(REFRESH);
        }

        private void UpdateUIText()
        {
            if (visible)
            {
                string text = logBuilder.ToString();
                if (text.Length > env.maxLogSize)
                {
                    // Example: with 120 characters of text and maxLogSize 100, the search for a
                    // newline starts at index 20. If a newline is found at 35, the text kept
                    // starts at index 36.
                    int lineEnd = text.IndexOf("\n", text.Length - env.maxLogSize) + 1;
                    // This branch is taken when the only newline found is the text's final
                    // character, leaving no complete line inside the limit.
                    if (lineEnd >= text.Length) {
                        text = "Last line exceeds maximum log buffer size.";
                    } else {
                        text = text.Substring(lineEnd);
                    }
                }
                logWindowHelper.label.text = text;
                logWindowHelper.scrollView.ResetPosition();
            }
        }
    }
}
