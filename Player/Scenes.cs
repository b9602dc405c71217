using System;
using System.IO;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Loader;

namespace Player
{
    /// <summary>
    /// What the engine holds of the game's scenes: each scene name the code loads, as the code
    /// that creates the scene's root object with its root component (and the prefabs with parts
    /// that the code loads from Resources, as the code that gives them their parts). Shared by
    /// the player and the tests.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The scene the player starts with.</summary>
        public const string FIRST = "Splash";

        /// <summary>
        /// Runs from the player's own folder, as a built player does: the game data (Assets/) and
        /// the content folder that env.host names are there.
        /// </summary>
        public static void Prepare()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        }

        public static void RegisterAll()
        {
            EngineLoop.RegisterScene(FIRST, () => Root<SplashScreen>("Splash"));
            EngineLoop.RegisterScene("Loader", LoaderScene.Build);
            EngineLoop.RegisterScene("Tutorial", TutorialScene.Build);
            EngineLoop.RegisterScene("Rhythm", RhythmScene.Build);
            EngineLoop.RegisterScene("RhythmBackground", RhythmScene.BuildBackground);
            EngineLoop.RegisterScene("Map", MapScene.Build);
            EngineLoop.RegisterScene("Autobot", () => Root<VIEW.RENRODEX.Jug.Autobot.AutobotRoot>("Autobot"));
            EngineLoop.RegisterScene("Empty", () => { });
            EngineLoop.RegisterScene("Adventure", AdventureScene.Build);
            EngineLoop.RegisterScene(AdventureScene.SAMPLE_LEVEL, AdventureScene.BuildSampleLevel);
            EngineLoop.RegisterScene(AdventureScene.TEST_HARNESS, AdventureScene.BuildTestHarness);
            EngineLoop.RegisterScene("QA_UI", ModuleScenes.QAUI);
            EngineLoop.RegisterScene("FirstTimeMenu", ModuleScenes.FirstTimeMenu);
            EngineLoop.RegisterScene("Manager", ModuleScenes.Manager);
            EngineLoop.RegisterScene("Template", ModuleScenes.Template);
            EngineLoop.RegisterScene("Pronunciation", PronunciationScene.Build);

            // The prefabs the code loads from Resources that carry parts.
            Resources.Register("ActorPrefab", AdventureScene.FillActorPrefab);
            Resources.Register(VIEW.RENRODEX.Jug.Adv.PopupNames.SubtitlePromptPopup, AdventureScene.FillPromptPopup);
            Resources.Register(VIEW.RENRODEX.Jug.Adv.ShowEndAdventureUI.POPUP, AdventureScene.FillRewardPopup);
            Resources.Register(VIEW.RENRODEX.Jug.Map.MapStartCommand.CONFIRM_POPUP, MapScene.FillConfirmWindow);
            Resources.Register(VIEW.RENRODEX.Jug.Adv.PopupNames.RhythmResultsWindow, RhythmScene.FillResultsWindow);
            // The popups of the common layer, loaded by name.
            Resources.Register("ErrorConfirmWindow", LoaderScene.FillErrorConfirmWindow);
            Resources.Register("ErrorConfirmCancelWindow", LoaderScene.FillErrorConfirmCancelWindow);
            Resources.Register("SubscribeCTA", LoaderScene.FillSubscribePopup);
            Resources.Register("Authentication", LoaderScene.FillAuthentication);
            Resources.Register("Subscribe_Enterprise_Lisa", LoaderScene.FillEnterpriseSubscribe);
            Resources.Register("SetDailyReminderPrompt", LoaderScene.FillReminderPrompt);
            Resources.Register("WaitForEnergy", LoaderScene.FillWaitForEnergy);
            Resources.Register("MailingListPopup", LoaderScene.FillMailingListPopup);
            Resources.Register("ConfirmWindow", ModuleScenes.FillConfirmWindow);
            Resources.Register("AdvConfirmWindow", ModuleScenes.FillConfirmWindow);
            Resources.Register("AdvConfirmCancelWindow", ModuleScenes.FillConfirmCancelWindow);
            Resources.Register(VIEW.RENRODEX.Jug.Adv.PopupNames.SystemMessageWindow, ModuleScenes.FillConfirmWindow);
            Resources.Register("JugUIPurchaseCancelPopup", ModuleScenes.FillConfirmWindow);
        }

        /// <summary>
        /// Types a line into the game's console and presses Enter; false while there is no
        /// console to take it.
        /// </summary>
        public static bool Type(string line)
        {
            // Lines wait while a widget is held down by "!mic".
            if (held != null)
            {
                return false;
            }
            // "!mic 2 pronun_record" holds the widget down while the microphone hears two words
            // (bursts of tone, 0.3 s each with a quarter second of quiet after); "!mic 0 ..." half
            // a second of silence. The line waits for the widget to be shown.
            if (line.StartsWith("!mic "))
            {
                string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                UIWidget widget = VIEW.RENRODEX.Tutorial.Widgets.Instance.Get(args[2]);
                if (widget == null || !widget.gameObject.activeInHierarchy)
                {
                    return false;
                }
                const int RATE = VIEW.RENRODEX.Jug.Pronunciation.MicrophoneDataScript.RECORDING_FREQ;
                System.Collections.Generic.List<float> voice = new System.Collections.Generic.List<float>(new float[int.Parse(args[1]) == 0 ? RATE / 2 : 0]);
                for (int word = 0; word < int.Parse(args[1]); word++)
                {
                    for (int i = 0; i < RATE * 3 / 10; i++)
                    {
                        voice.Add(0.4f * (float)Math.Sin(2 * Math.PI * 220 * i / RATE));
                    }
                    voice.AddRange(new float[RATE / 4]);
                }
                Microphone.Feed(voice.ToArray());
                held = widget.gameObject;
                heldFrames = (int)Math.Ceiling(voice.Count / (float)RATE / EngineLoop.FixedDeltaTime) + 5;
                Run(() => UICamera.Press(held, true));
                return true;
            }
            // "!pause" and "!resume": the application goes to the background and comes back.
            if (line == "!pause" || line == "!resume")
            {
                EngineLoop.Pause(line == "!pause");
                return true;
            }
            // "!tap NAME": the mouse button and a touch, for one frame, at the screen point where the
            // object is seen: a UI widget (by its widget name or its object's) where the UI camera sees
            // its middle, any other object where the main camera sees it (its collider's middle). The
            // line waits for the object, shown, and its camera.
            if (line.StartsWith("!tap "))
            {
                string name = line.Substring(5).Trim();
                UIWidget widget = VIEW.RENRODEX.Tutorial.Widgets.Instance.Get(name);
                GameObject target = widget != null ? widget.gameObject : GameObject.Find(name);
                if (widget == null && target != null)
                {
                    widget = target.GetComponent<UIWidget>();
                }
                Camera camera = widget != null ? widget.anchorCamera : Camera.main;
                if (target == null || !target.activeInHierarchy || camera == null)
                {
                    return false;
                }
                Collider collider = target.GetComponent<Collider>();
                Vector3 point = camera.WorldToScreenPoint(widget != null ? widget.worldCenter : collider != null ? collider.bounds.center : target.transform.position);
                Input.SetMousePosition(new Vector3(point.x, point.y, 0f));
                Input.PressMouseButton(0);
                Input.AddTouch(0, new Vector2(point.x, point.y), TouchPhase.Began);
                tapped = true;
                return true;
            }
            // "!type secret_qa_password abc" types into the text field of that widget and presses
            // Enter, once the field is shown.
            if (line.StartsWith("!type "))
            {
                string[] args = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                UIWidget widget = VIEW.RENRODEX.Tutorial.Widgets.Instance.Get(args[1]);
                if (widget == null || !widget.gameObject.activeInHierarchy)
                {
                    return false;
                }
                UIInput field = widget.GetComponent<UIInput>();
                field.value = args.Length > 2 ? args[2] : "";
                field.Submit();
                return true;
            }
            // "!Space Return" presses keys for one frame: the keyboard, for what reads Input.
            if (line.StartsWith("!"))
            {
                foreach (string key in line.Substring(1).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
                    Input.PressKey(code);
                    pressed.Add(code);
                }
                return true;
            }
            ConsoleView console = (ConsoleView)UnityEngine.Object.FindObjectOfType(typeof(ConsoleView));
            if (console == null || console.input == null || !console.registeredWithContext || ShellExecuter.Instance.console == null)
            {
                return false;
            }
            console.input.value = line;
            Run(console.input.Submit);
            return true;
        }

        private static readonly System.Collections.Generic.List<KeyCode> pressed = new System.Collections.Generic.List<KeyCode>();

        /// <summary>
        /// Lets go of the keys and the mouse button pressed by a typed line, after the frame that saw
        /// them, and of the widget held by "!mic" once the microphone has heard its words.
        /// </summary>
        public static void ReleaseKeys()
        {
            foreach (KeyCode key in pressed)
            {
                Input.ReleaseKey(key);
            }
            pressed.Clear();
            if (tapped)
            {
                Input.ReleaseMouseButton(0);
                tapped = false;
            }
            if (held != null && --heldFrames <= 0)
            {
                GameObject widget = held;
                held = null;
                Run(() => UICamera.Press(widget, false));
            }
        }

        /// <summary>Runs input into the game as Unity does: a throw is logged and the frame goes on.</summary>
        private static void Run(Action input)
        {
            try
            {
                input();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static GameObject held;
        private static bool tapped;
        private static int heldFrames;

        private static GameObject Root<T>(string name) where T : Component
        {
            GameObject root = new GameObject(name);
            root.AddComponent<T>();
            return root;
        }
    }
}
