using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SpeechServer;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Map;
using VIEW.RENRODEX.Jug.Pronunciation;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The pronunciation jobs through PronunciationContext and the recognizer client (CobaltRequest)
    /// against the stand-in speech server, which the settings (env.voiceServer) point at: a
    /// pronunciation activity (adv_1_pronun, the content's pronun_sample sheet: a focus phoneme,
    /// TH, then the prompt "Thank you very much."), and voice answers in the adventure (AdvVoiceRecorder). The
    /// learner's voice is what the test feeds the microphone: each burst of tone is a spoken word.
    /// </summary>
    [Collection("Engine")]
    public class PronunciationTests : IDisposable
    {
        private const int RATE = 16000;

        private readonly string root;
        private readonly List<string> log = new List<string>();
        private readonly Application.LogCallback capture;
        private readonly StandInSpeechServer server;

        public PronunciationTests()
        {
            root = Path.Combine(Path.GetTempPath(), "pronunciation-tests-" + Guid.NewGuid().ToString("N"));
            Fixture.Fresh(root);
            capture = (condition, stackTrace, type) => log.Add(type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.logMessageReceived += capture;
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            server = StandInSpeechServer.Start();
        }

        public void Dispose()
        {
            server.Dispose();
            Application.logMessageReceived -= capture;
            Fixture.End();
            Directory.Delete(root, true);
        }


        private static bool SceneLoaded(string scene)
        {
            try
            {
                UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene).GetRootGameObjects();
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static string State(string key)
        {
            return Globals.Instance.Get<string>(key);
        }

        private static GameObject Widget(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<UIButton>().Select(b => b.gameObject)
                .First(go => go.name.EndsWith("?tool=" + name));
        }

        /// <summary>Words as bursts of tone (0.3 s each, 0.25 s apart), then a little quiet.</summary>
        private static float[] Voice(int words, float seconds = 0.3f)
        {
            List<float> samples = new List<float>();
            for (int w = 0; w < words; w++)
            {
                for (int i = 0; i < (int)(RATE * seconds); i++)
                {
                    samples.Add(0.4f * (float)Math.Sin(2 * Math.PI * 220 * i / RATE));
                }
                samples.AddRange(new float[RATE / 4]);
            }
            return samples.ToArray();
        }

        /// <summary>Holds the record button while the voice is heard, then lets go.</summary>
        private static void Speak(float[] voice, string button = "pronun_record")
        {
            GameObject record = Widget(button);
            Microphone.Feed(voice);
            UICamera.Press(record, true);
            int frames = (int)Math.Ceiling(voice.Length / (float)RATE / EngineLoop.FixedDeltaTime) + 5;
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
            }
            UICamera.Press(record, false);
        }

        /// <summary>
        /// The module under the activity: the Map scene, with the content's launch sheet (launch,
        /// strings and config patched together), which starts it and reads its posts.
        /// </summary>
        private MapContext StartMap()
        {
            EngineLoop.LoadScene("Map");
            MapRoot map = (MapRoot)UnityEngine.Object.FindObjectOfType(typeof(MapRoot));
            MapContext context = (MapContext)map.context;
            // The Loader's root runs the coroutines that load modules.
            context.injectionBinder.GetInstance<IVCTModel>().root = map;
            string config = Path.Combine(AppContext.BaseDirectory, "Assets/StreamingAssets/content/standalone/config");
            string[] sheets = { "launch", "strings", "config" };
            context.injectionBinder.GetInstance<IObjectivesModel>().OverrideJSON(context.injectionBinder.GetInstance<IPatchesService>()
                .Patch(sheets.Select(sheet => File.ReadAllText(Path.Combine(config, sheet))).ToArray(), sheets));
            Fixture.PreloadAvatars(context.injectionBinder.GetInstance<IDownloadService>());
            // Made by the Loader's start in the game (AudioDownloadService.Instance).
            context.injectionBinder.GetInstance<IAudioDownloadService>();
            // The server list in the settings pointing at the stand-in.
            Globals.Instance.Set("env.voiceServer", server.Url);
            Globals.Instance.Set("prefs.gender", "male");
            Assert.True(RunFor(() => MapAdventuresData.GetButton("adv_1") != null), "the map did not load");
            return context;
        }

        [Fact]
        public void ActivityRunsFromIntroThroughRecordingAndResultsToCompletion()
        {
            StartMap();
            // The map's start_pronun: the activity (the launch sheet's adv_1_pronun) and its sheet,
            // then the module.
            ShellExecuter.Instance.Execute("start_pronun adv_1_pronun");

            // The AssetLoader loads the sheet, then the level (Single: the modules stay).
            Assert.True(RunFor(() => Globals.Instance.Get<HashSet<string>>("sheet.pronunciation.Pronunciation") != null
                && SceneLoaded("AdvSampleLevel")),
                "the activity did not load:\n" + string.Join("\n", log));
            Assert.NotNull(GameObject.Find("Map"));
            Assert.True(RunFor(() => Widget("pronun_intro_ok").activeInHierarchy && State(PronunciationVars.TEXT) != null));
            Assert.Equal("Intro", State(PronunciationVars.OVERALL_STATE));
            Assert.Equal("I think so.", State(PronunciationVars.TEXT));

            // The microphone has heard only silence: the learner is told, and acknowledges.
            Assert.True(UICamera.Click(Widget("pronun_intro_ok")));
            Assert.Equal("MicInactive", State(PronunciationVars.OVERALL_STATE));
            Assert.True(UICamera.Click(Widget("pronun_mic_ok")));

            // The focus phoneme, shown in IPA and played.
            Assert.Equal("ChangeFocus", State(PronunciationVars.OVERALL_STATE));
            EngineLoop.Step();
            Assert.Equal("/θ/", GameObject.Find("Phoneme").GetComponent<UILabel>().text);
            Assert.True(UICamera.Click(Widget("pronun_play_phoneme")));
            AudioSource phonemeAudio = GameObject.Find("PhonemeAudio").GetComponent<AudioSource>();
            Assert.True(phonemeAudio.isPlaying);
            Assert.Equal("TH_Male", phonemeAudio.clip.name);
            Assert.True(UICamera.Click(Widget("pronun_focus_ok")));

            // The prompt.
            Assert.Equal("Gameplay", State(PronunciationVars.OVERALL_STATE));
            Assert.Equal("Thank you very much.", State(PronunciationVars.TEXT));
            Assert.Equal("/θ/", State(PronunciationVars.LEARNED_PHONEMES));
            AudioSource promptAudio = GameObject.Find("PromptAudio").GetComponent<AudioSource>();
            Assert.True(RunFor(() => promptAudio.isPlaying), "the prompt did not play");
            Assert.Equal(1.6f, promptAudio.clip.length, 1);
            Assert.True(RunFor(() => !promptAudio.isPlaying, 5));
            Assert.True(UICamera.Click(Widget("pronun_play_prompt")));
            Assert.True(promptAudio.isPlaying);

            // Nothing said: not recognized, and the learner tries again.
            Speak(new float[RATE / 2]);
            Assert.True(RunFor(() => State(PronunciationVars.GAMEPLAY_STATE) == "Unrecognized"), string.Join("\n", log));
            Assert.True(UICamera.Click(Widget("pronun_retry")));
            Assert.Equal("SentencePrompt", State(PronunciationVars.GAMEPLAY_STATE));

            // Two words of four: "very" and "much" are wrong, "very" (the first) the worst.
            Speak(Voice(2));
            Assert.True(RunFor(() => State(PronunciationVars.GAMEPLAY_STATE) == "Incorrect"), string.Join("\n", log));
            Assert.Equal(new[] { false, false, true, true }, Globals.Instance.Get<bool[]>(PronunciationVars.RATINGS));
            Assert.Equal(2, Globals.Instance.Get<int>(PronunciationVars.WORST));
            string prompt = GameObject.Find("Prompt").GetComponent<UILabel>().text;
            Assert.Contains(Color.green.ToHexString() + "Thank", prompt);
            Assert.Contains(Color.red.ToHexString() + "very", prompt);
            Assert.Contains(Color.yellow.ToHexString() + "much", prompt);
            Assert.Equal(new[] { "V", "ER", "IY" }, Globals.Instance.Get<string[]>(PronunciationVars.PHONEMES));
            Assert.Equal(new[] { 0f, 0f, 0f }, Globals.Instance.Get<float[]>(PronunciationVars.PHONEME_SCORES));
            string phonemes = GameObject.Find("Phonemes").GetComponent<UILabel>().text;
            Assert.Contains(Color.red.ToHexString() + "\\v\\", phonemes);
            Assert.Contains(Color.red.ToHexString() + "\\ɝ\\", phonemes);

            // Replay of the recording, then of the worst word alone.
            AudioSource repeat = GameObject.Find("RepeatAudio").GetComponent<AudioSource>();
            Assert.True(UICamera.Click(Widget("pronun_replay")));
            Assert.True(repeat.isPlaying);
            Assert.True(UICamera.Click(Widget("pronun_replay_word")));
            Assert.Equal(Globals.Instance.Get<float>(PronunciationVars.REPLAY_START_TIME), repeat.time, 2);

            // Retry: all four words this time.
            Assert.True(UICamera.Click(Widget("pronun_retry")));
            int completions = 0;
            Dispatcher.Instance.AddListener("CORRECT", () => completions++);
            Speak(Voice(4));
            Assert.True(RunFor(() => completions == 1), State(PronunciationVars.GAMEPLAY_STATE) + " " + string.Join(",", Globals.Instance.Get<bool[]>(PronunciationVars.RATINGS)) + "\n" + string.Join("\n", server.Log) + string.Join("\n", log));
            Assert.Equal(new[] { false, false, false, false }, Globals.Instance.Get<bool[]>(PronunciationVars.RATINGS));

            // The last row done: the completion is counted and the map told to advance.
            Dispatcher.Instance.Dispatch("ACK");
            Assert.Equal("Complete", State(PronunciationVars.OVERALL_STATE));
            Assert.Equal(1, Globals.Instance.Get<int>("progress.activities.adv_1_pronun.complete_count"));
            Assert.Contains("/θ/", Globals.Instance.Get<HashSet<string>>(PronunciationVars.ALL_LEARNED_PHONEMES));
            // The map, told to advance after a pronunciation, moves on to the next adventure.
            PostOffice.Instance.Process("map");
            Assert.True(RunFor(() => Globals.Instance.Get<string>("progress.effects.lastPlayed") == "adv_2"));

            // Each recording was one recognizer session on the stand-in.
            lock (server.Log)
            {
                Assert.Equal(3, server.Log.Count(l => l == "create-recognizer"));
                Assert.Equal(3, server.Log.Count(l => l == "get-result"));
            }

            // A second activity in the same run: the first one's views went with its level, and
            // their listeners with them, so the next one starts and plays on.
            ShellExecuter.Instance.Execute("exit_pronunciation");
            Assert.True(RunFor(() => !SceneLoaded("AdvSampleLevel")));
            ShellExecuter.Instance.Execute("start_pronun adv_2_pronun");
            Assert.True(RunFor(() => log.Any(l => l.Contains("LOAD_COMPLETE_pronun_adv_2_pronu")) && SceneLoaded("AdvSampleLevel")));
            Assert.True(UICamera.Click(Widget("pronun_intro_ok")));
            Assert.Equal("ChangeFocus", State(PronunciationVars.OVERALL_STATE));

            // A line with no NPC name is the player's: a female player's line to herself takes the
            // female speaker's audio.
            Globals.Instance.Set("sheet.pronunciation.ScriptContent.think.NPC Name", "");
            Globals.Instance.Set("prefs.gender", "female");
            Data.Set("think");
            Assert.Equal("audio/pronun_sample/think", Globals.Instance.Get<string>("runtime.pronunciation.data.audio"));
        }

        [Fact]
        public void WordPromptWithoutAudioAndServerPickFromUrlsWithAPath()
        {
            StartMap();
            // The word prompt (ContentStateMachine's WORD_PROMPT_1) sets the worst word with no audio.
            Data.Set("you", null);
            Assert.Null(Data.Timings);

            // A closed port listed first, the live server second, both with a path.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            string closed = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/voice";
            probe.Stop();
            Globals.Instance.Set("env.voiceServer", closed + " " + server.Url + "/voice");
            VIEW.RENRODEX.VoiceRecognition.Cobalt.Instance.Pick();
            Assert.True(RunFor(() => Globals.Instance.Get<bool>("runtime.cobalt.override")));
            Assert.Equal(server.Url + "/voice", Globals.Instance.Get<string>("runtime.cobalt.override.url"));
            // The pick outlives this test's server; the other tests take the first listed URL.
            Globals.Instance.Set("runtime.cobalt.override", false);
        }
    }
}
