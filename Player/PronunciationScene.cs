using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Pronunciation;

namespace Player
{
    /// <summary>
    /// The Pronunciation scene: its root (PronunciationRoot, kept through the level's Single load,
    /// which only keeps the pronunciation camera), the camera, the audio players, and a panel per
    /// state of runtime.pronunciation.state shown by a StateView, the gameplay panel with one per
    /// runtime.pronunciation.gameplayState. Its buttons are the widgets "pronun_intro_ok",
    /// "pronun_mic_ok", "pronun_play_phoneme", "pronun_focus_ok", "pronun_play_prompt",
    /// "pronun_record" (held down while speaking), "pronun_replay", "pronun_replay_word",
    /// "pronun_retry" and "pronun_ack".
    /// </summary>
    public static class PronunciationScene
    {
        public static void Build()
        {
            GameObject root = new GameObject("Pronunciation");
            root.AddComponent<Preserve>();
            root.AddComponent<PronunciationRoot>();

            GameObject camera = Child<Camera>(root, "Camera").gameObject;
            camera.tag = "MainCamera";
            camera.AddComponent<AudioListener>();
            camera.AddComponent<PronunciationCamera>();

            Child<AudioSource>(root, "PromptAudio").gameObject.AddComponent<AudioFilePlayer>();
            Child<AudioSource>(root, "PhonemeAudio").gameObject.AddComponent<PhonemeAudioPlayer>();

            GameObject ui = Child<UIRoot>(root, "UI Root").gameObject;
            StateView states = Child<StateView>(ui, "States");
            states.variable = "runtime.pronunciation.state";
            GameObject intro = Panel(states, "Intro");
            Button<IntroCompleteButton>(intro, "pronun_intro_ok");
            GameObject micInactive = Panel(states, "MicInactive");
            Button<AcknowledgeInactiveMicButton>(micInactive, "pronun_mic_ok");
            GameObject changeFocus = Panel(states, "ChangeFocus");
            Child<UILabel>(changeFocus, "Phoneme").gameObject.AddComponent<FocusedPhoneme>();
            Button<PlayFocusedPhonemeButton>(changeFocus, "pronun_play_phoneme");
            Button<ConfirmChangeFocusButton>(changeFocus, "pronun_focus_ok");
            GameObject gameplay = Panel(states, "Gameplay");
            Panel(states, "Complete");
            Panel(states, "Error");

            Child<UILabel>(gameplay, "Prompt").gameObject.AddComponent<Prompt>();
            Button<PlayPromptButton>(gameplay, "pronun_play_prompt");
            Button<RecordingButton>(gameplay, "pronun_record");
            // Said right: the effect plays (a second), then acknowledges on its own.
            CorrectEffects correct = Child<CorrectEffects>(gameplay, "CorrectEffects");
            correct.fx = Child<ParticleSystem>(correct.gameObject, "Particles");
            correct.fx.duration = 1f;
            correct.parent = correct.fx.gameObject;
            StateView results = Child<StateView>(gameplay, "Results");
            results.variable = "runtime.pronunciation.gameplayState";
            Panel(results, "SentencePrompt");
            Panel(results, "WordPrompt");
            foreach (string state in new[] { "Incorrect", "IncorrectSkip", "Unrecognized", "UnrecognizedSkip" })
            {
                GameObject panel = Panel(results, state);
                if (state == "Incorrect")
                {
                    // The learner's recording replays whole, or only its worst word.
                    Child<AudioSource>(panel, "RepeatAudio").gameObject.AddComponent<AudioRepeat>();
                    Child<UILabel>(panel, "Phonemes").gameObject.AddComponent<Phonemes>();
                    Button<PlayRepeatButton>(panel, "pronun_replay");
                    Button<PlayRepeatWordButton>(panel, "pronun_replay_word");
                }
                Button<RetryButton>(panel, "pronun_retry");
                Button<AckButton>(panel, "pronun_ack");
            }

            FillBackground(Resources.Load<GameObject>("PronunciationPromptBackground"));
            FillBackground(Resources.Load<GameObject>("PronunciationPhonemeBackground"));

            if (!logging)
            {
                // The results in the log: each turn of the exercise, with the prompt as the
                // learner sees it (its words coloured by the recognition result).
                logging = true;
                VIEW.RENRODEX.Common.Model.Globals.Instance.AddListener<string>(PronunciationVars.CONTENT_STATE, LogTurn, false);
            }
        }

        private static bool logging;

        private static void LogTurn(string state)
        {
            GameObject prompt = GameObject.Find("Prompt");
            Debug.Log("Pronunciation: " + state + (prompt != null ? " " + prompt.GetComponent<UILabel>().text : ""));
        }

        /// <summary>The word and phoneme background prefabs: a sprite that LabelBackground colours.</summary>
        private static void FillBackground(GameObject prefab)
        {
            if (prefab == null || prefab.GetComponent<LabelBackground>() != null)
            {
                return;
            }
            prefab.AddComponent<UISprite>();
            LabelBackground background = prefab.AddComponent<LabelBackground>();
            background.lowlight = new Color(0f, 0f, 0f, 0.5f);
            background.hightlight = new Color(1f, 1f, 1f, 0.5f);
            background.special_lowlight = new Color(0.2f, 0.2f, 0.6f, 0.5f);
            background.special_hightlight = new Color(0.4f, 0.4f, 1f, 0.5f);
        }

        private static GameObject Panel(StateView states, string state)
        {
            GameObject panel = new GameObject(state);
            panel.transform.parent = states.transform;
            panel.SetActive(false);
            return panel;
        }

        /// <summary>
        /// A button that is a widget registered under its name (WidgetToolView, when its panel is
        /// first shown), for the console's press. The result panels' pronun_retry and pronun_ack
        /// share names: the name goes to the panel shown most recently for the first time.
        /// </summary>
        private static void Button<T>(GameObject parent, string widget) where T : Component
        {
            UIButton button = Child<UIButton>(parent, "Button?tool=" + widget);
            button.gameObject.AddComponent<BoxCollider>();
            button.gameObject.AddComponent<T>();
            button.gameObject.AddComponent<UIWidget>();
            button.gameObject.AddComponent<WidgetToolView>().expression = widget;
        }
    }
}
