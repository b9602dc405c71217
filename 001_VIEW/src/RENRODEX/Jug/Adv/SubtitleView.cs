/*
 * Shows subtitle text on several placed panels, each with a replay-audio button. A panel is active
 * when the face camera's center falls strictly inside its lower/upper box. A panel's button shows
 * only when the panel is active, there is text and replay is allowed. Each setter recomputes
 * button visibility from the stored text, the showReplay flag and the panel state, so after init
 * the setters can be called in any order.
 */
using System;
using VIEW.RENRODEX.Common;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;


namespace VIEW.RENRODEX.Jug.Adv
{
    public class SubtitleView : BaseMenuView
    {
        public static string PLAY_LAST_AUDIO = "PLAY_LAST_AUDIO";
        /// <summary>
        /// Set in the inspector; init dereferences each entry's replayAudioButton.
        /// </summary>
        public Subtitle[] subtitles;

        private string _text = null;
        private bool showReplay = false;
        /// <summary>
        /// Every UILabel under this object, across all panels, collected once in init; labels added
        /// later are not updated by SetText.
        /// </summary>
        private UILabel[] labels;

        public override void init()
        {
            base.init();
            
            labels = GetComponentsInChildren<UILabel>();
            foreach (Subtitle subtitle in subtitles)
            {
                // All buttons share one handler, so the dispatched event does not say which panel
                // was clicked.
                EventDelegate.Add(subtitle.replayAudioButton.onClick, onAudioButtonClicked);
                NGUITools.SetActive(subtitle.replayAudioObj, false);
            }
        }

        public void SetText(string text)
        {
            // _text is overwritten with each label's processed text, so it ends up holding the
            // last label's output; with no labels it keeps the raw text.
            _text = text;
            foreach (UILabel label in labels)
            {
                label.text = LanguageService.Instance.HandleText(text, label, -1,
                    Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
                _text = label.text;
            }
            
            // Visibility here is decided from the incoming text, and a panel whose go is inactive
            // keeps its button hidden.
            bool show = !string.IsNullOrEmpty(text) && showReplay;
            foreach (Subtitle subtitle in subtitles)
            {                
                NGUITools.SetActive(subtitle.replayAudioObj, show && subtitle.go.activeSelf);
                
            }
        }

        public void SetReplayVisible(bool show)
        {
            showReplay = show;
            bool validText = !string.IsNullOrEmpty(_text) && showReplay;
            
            foreach (Subtitle subtitle in subtitles)
            {               
                NGUITools.SetActive(subtitle.replayAudioObj, validText && subtitle.go.activeSelf);
                
            }
        }

        public void SetFaceCameraPosition(Vector2 center)
        {
            if (subtitles == null || subtitles.Length == 0)
            {
                return;
            }

            foreach (Subtitle subtitle in subtitles)
            {
                bool active = false;
                // Bounds are exclusive: with the default box from (-1,-1) to (1,1), a center of
                // (0.5, 0) activates the panel but (1, 0) does not.
                if (//show face camera if the center of the camera view is within these bounds
                    center.x < subtitle.upper.x && center.x > subtitle.lower.x &&
                    center.y < subtitle.upper.y && center.y > subtitle.lower.y)
                {
                    active = true;
                }

                // A panel with no go skips activation, but its replay button is still set from the
                // computed flag.
                if (subtitle.go != null)
                {
                    NGUITools.SetActive(subtitle.go, active);
                }

                // Uses the freshly computed active flag rather than go.activeSelf, since go has
                // just been set to match.
                NGUITools.SetActive(subtitle.replayAudioObj, active && !string.IsNullOrEmpty(_text) && showReplay);
            }
        }

        public void onAudioButtonClicked()
        {
            dispatcher.Dispatch(SubtitleView.PLAY_LAST_AUDIO);
        }
        
        [Serializable]
        public class Subtitle
        {
            public GameObject go;
            public UIButton replayAudioButton;
            public GameObject replayAudioObj;
            
            /// <summary>
            /// With untouched defaults a panel covers the open square from -1 to 1 on both axes.
            /// </summary>
            public Vector2 lower = new Vector2(-1,-1);
            public Vector2 upper = new Vector2(1,1);
        }
    }
}
