using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Rhythm;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The rhythm game's jobs through RhythmContext: a round launched by COMMAND_LAUNCH_RHYTHM, played
    /// with typed input to its results (RHYTHM_COMPLETE), health running out, powerups, pause and
    /// resume, the QA skip and the console's god mode. The scene is the player's, and the content
    /// (the launch sheet's rhythm_demo activity, or words1_task2 with no background scene; their
    /// song, beats file and voice clips) is the game's content folder that env.host names.
    /// </summary>
    [Collection("Engine")]
    public class RhythmTests : IDisposable
    {
        private readonly string root;

        // The content's beats file: every half second from 2.5 s, 3 training volleys of 2 beats,
        // then 4 volleys of 5.
        private const int BeatCount = 26;

        public RhythmTests()
        {
            root = Path.Combine(Path.GetTempPath(), "rhythm-tests-" + Guid.NewGuid().ToString("N"));
            Fixture.Fresh(root);
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
        }

        public void Dispose()
        {
            Fixture.End();
            Directory.Delete(root, true);
        }

        // ---- running ---------------------------------------------------------------------------------

        private AdvContext launcher;
        private RhythmResultsVO results;
        private int completions;
        private RhythmContext rhythm;
        private IRhythmModel model;
        private IScoreModel score;
        private ISequenceModel sequence;


        /// <summary>
        /// The module that launches the round: the Adventure scene, its sample adventure (adv_1)
        /// played up to its world set up in the sample level, with the content's launch sheet (launch,
        /// strings and config patched together); then COMMAND_LAUNCH_RHYTHM: the Rhythm scene loads,
        /// its context sets the round up, and the intro shows once everything is ready.
        /// </summary>
        private void Launch(int maxHealth = 5, string activity = "rhythm_demo")
        {
            EngineLoop.LoadScene("Adventure");
            AdvRoot adventure = (AdvRoot)UnityEngine.Object.FindObjectOfType(typeof(AdvRoot));
            launcher = (AdvContext)adventure.context;
            // The Loader's root runs the coroutines that load modules.
            launcher.injectionBinder.GetInstance<IVCTModel>().root = adventure;
            string config = Path.Combine(AppContext.BaseDirectory, "Assets/StreamingAssets/content/standalone/config");
            string[] sheets = { "launch", "strings", "config" };
            string[] texts = sheets.Select(s => File.ReadAllText(Path.Combine(config, s))).ToArray();
            texts[0] = texts[0].Replace("\"max_health\": 5", "\"max_health\": " + maxHealth);
            launcher.injectionBinder.GetInstance<IObjectivesModel>().OverrideJSON(launcher.injectionBinder.GetInstance<IPatchesService>().Patch(texts, sheets));
            launcher.injectionBinder.GetInstance<IMiniGameDataModel>().activity = "adv_1";
            Fixture.PreloadAvatars(launcher.injectionBinder.GetInstance<IDownloadService>());
            Assert.True(RunFor(() => AdvFiniteController.main != null && AdvFiniteController.main.state.step == AdvFlowStep.PLAYING, 20), "the adventure did not start");

            launcher.injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CROSS_CONTEXT_DISPATCHER)
                .AddListener(RhythmEvent.RHYTHM_COMPLETE, evt => { results = (RhythmResultsVO)evt.data; completions++; });

            launcher.dispatcher.Dispatch("COMMAND_LAUNCH_RHYTHM", new KeyValuePair<string, string>(activity, null));
            Assert.True(RunFor(() => GameObject.Find("Rhythm") != null, 5), "the Rhythm scene did not load");
            rhythm = (RhythmContext)GameObject.Find("Rhythm").GetComponent<RhythmRoot>().context;
            model = rhythm.injectionBinder.GetInstance<IRhythmModel>();
            score = rhythm.injectionBinder.GetInstance<IScoreModel>();
            sequence = rhythm.injectionBinder.GetInstance<ISequenceModel>();
            Assert.True(RunFor(() => Intro().activeSelf, 20), "the round did not finish loading");
        }

        private GameObject Intro()
        {
            return GameObject.Find("Rhythm").GetComponentsInChildren<IntroRhythmView>(true)[0].okButton.gameObject;
        }

        private void StartPlaying()
        {
            Assert.True(UICamera.Click(Intro()));
            Assert.True(model.playing);
        }

        private static void Press(KeyCode key)
        {
            Input.PressKey(key);
            EngineLoop.Step();
            Input.ReleaseKey(key);
        }

        /// <summary>Steps until the song time reaches t (the song runs with the frames).</summary>
        private void RunToSongTime(double t)
        {
            Assert.True(RunFor(() => model.time >= t - EngineLoop.FixedDeltaTime / 2, 20), "the song stopped before " + t);
        }

        private List<MomentVO> Moments()
        {
            List<MomentVO> list = new List<MomentVO>();
            for (SequenceCrawler c = sequence.GetIterator(); c.moment != null; c.Advance())
            {
                list.Add(c.moment);
            }
            return list;
        }

        // ---- the jobs --------------------------------------------------------------------------------

        [Fact]
        public void LaunchedRoundIsPlayedWithTypedInputToItsResults()
        {
            // On a system whose culture writes decimals with a comma, the content's dot decimals
            // (beat markers 2.5, 3.5, ...) keep their values.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PlayLaunchedRound();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        private void PlayLaunchedRound()
        {
            Launch();
            // The round survived its background scene's load, and the camera path follows the
            // waypoints' numbers.
            Transform[] path = rhythm.injectionBinder.GetInstance<IBackgroundSceneModel>().path;
            Assert.Equal(new[] { "waypoint:1", "waypoint:2", "waypoint:10" }, Array.ConvertAll(path, t => t.name));
            // The background scene's lights light the dynamic skybox layer alone.
            Assert.All(GameObject.Find("Rhythm").GetComponentsInChildren<Light>(true), light => Assert.Equal(CommonLayers.Instance.DynamicSkybox_mask, light.cullingMask));
            // Training volleys first (a SWITCH then the subject), then subject volleys.
            List<MomentVO> moments = Moments();
            Assert.Equal(BeatCount, moments.Count);
            Assert.Equal(2.5 + model.lipSync, moments[0].time, 3);
            Assert.Equal(new[] { "cat", "cat", "dog", "dog", "bird", "bird" }, moments.GetRange(0, 6).ConvertAll(m => m.id).ToArray());
            Assert.Equal(MomentVO.Category.SWITCH, moments[6].category);
            Assert.Equal(3, model.ids.Count);
            Assert.Equal(5, score.health);
            // The song and every word's voice clip are in.
            Assert.Equal(18f, model.music.length, 2);
            IVocabAudioModel voices = rhythm.injectionBinder.GetInstance<IVocabAudioModel>();
            Assert.All(model.ids, id => Assert.NotNull(voices.Get(id)));

            StartPlaying();
            // Correct on the training beats of cat and dog, a press between beats (a miss).
            RunToSongTime(moments[1].time);
            Press(KeyCode.Space);
            Assert.Equal(MomentVO.Status.CORRECT, moments[1].status);
            Assert.Equal("cat", model.currentTargetId);
            RunToSongTime(moments[3].time);
            Press(KeyCode.Return);
            Assert.Equal(2, score.correct);
            Assert.Equal(2, score.combo);
            RunToSongTime(moments[3].time + 0.25);
            Press(KeyCode.Space);
            Assert.Equal(1, score.misses);
            Assert.Equal(1, score.combo);
            // A press on a distractor is wrong: 2 damage.
            MomentVO distractor = moments.Find(m => m.category == MomentVO.Category.VOCAB && m.id != m.subjectId);
            RunToSongTime(distractor.time);
            Press(KeyCode.UpArrow);
            Assert.Equal(MomentVO.Status.WRONG, distractor.status);
            Assert.Equal(1, score.strikes);

            // The rest goes by unanswered: every subject beat passed is skipped, until health runs out
            // or the song ends.
            Assert.True(RunFor(() => results != null, 30), "no RHYTHM_COMPLETE");
            Assert.Equal(2, results.correct);
            Assert.Equal(1, results.strikes);
            Assert.Equal(1, results.misses);
            Assert.True(results.skips > 0);
            Assert.Equal(score.score, results.score);
            Assert.InRange(results.score, 10, 59);
            Assert.Equal(1, results.stars);
            Assert.Equal(!model.failed, results.victory);
            Assert.Equal(0, score.health);
            Assert.False(results.victory);
        }

        [Fact]
        public void GodModeFromTheConsoleIgnoresDamage()
        {
            // With no background scene, the adventure's screenshot is the round's background.
            Launch(activity: "words1_task2");
            Texture background = rhythm.injectionBinder.GetInstance<IBackgroundSceneModel>().backgroundImage;
            Assert.NotNull(background);
            StartPlaying();
            launcher.injectionBinder.GetInstance<IConsoleService>().Execute("god", new string[0]);
            Assert.True(score.godMode);

            // Nothing is answered: the song plays to its end without any damage.
            Assert.True(RunFor(() => results != null, 30), "no RHYTHM_COMPLETE");
            Assert.True(results.skips > 0);
            Assert.Equal(5, score.health);
            Assert.True(results.victory);
            Assert.Equal(0, results.stars);
            // The module is done: reported once, and its scene is gone.
            EngineLoop.RunFrames(3);
            Assert.Equal(1, completions);
            Assert.Null(GameObject.Find("Rhythm"));
            // The screenshot went with the round.
            Assert.True(background == null);
        }

        [Fact]
        public void SwapAndShieldPowerupsAreSpentFromStock()
        {
            Launch(20);
            List<MomentVO> moments = Moments();
            PowerupView swap = Powerups(Powerup.ALL_CORRECT);
            PowerupView shield = Powerups(Powerup.IMMORTALITY);
            Assert.True(swap.gameObject.activeSelf);
            Assert.Equal("1", swap.count.text);
            StartPlaying();

            // Swap, a little before the first subject volley's guesses: its next 3 guesses all show
            // the subject, so each press on them is correct.
            RunToSongTime(moments[7].time - 0.3);
            Assert.True(UICamera.Click(swap.gameObject));
            Assert.Equal("+", swap.count.text);
            for (int i = 7; i < 10; i++)
            {
                Assert.Equal(moments[i].subjectId, moments[i].id);
            }
            RunToSongTime(moments[8].time);
            Press(KeyCode.Space);
            Assert.Equal(MomentVO.Status.CORRECT, moments[8].status);
            Assert.Equal(1, score.correct);
            // Out of stock: another press does nothing.
            Assert.True(UICamera.Click(swap.gameObject));
            Assert.Equal(0, swap.powerupModel.Count(Powerup.ALL_CORRECT));

            // Shield: health back to full, and no damage for its length.
            RunToSongTime(moments[9].time + 0.25);
            Press(KeyCode.Space);
            Assert.InRange(score.health, 1, 19);
            Assert.True(UICamera.Click(shield.gameObject));
            Assert.Equal(20, score.health);
            Assert.Equal("+", shield.count.text);
            RunToSongTime(moments[10].time + 0.25);
            Press(KeyCode.Space);
            Assert.Equal(2, score.misses);
            Assert.Equal(20, score.health);
        }

        private PowerupView Powerups(Powerup kind)
        {
            foreach (PowerupView view in GameObject.Find("Rhythm").GetComponentsInChildren<PowerupView>(true))
            {
                if (view.powerup == kind)
                {
                    return view;
                }
            }
            return null;
        }

        [Fact]
        public void PauseStopsTheSongAndResumeCountsDownBackIntoIt()
        {
            Launch(20);
            List<MomentVO> moments = Moments();
            StartPlaying();
            RunToSongTime(moments[6].time + 0.25);
            List<string> shown = moments.ConvertAll(m => m.id);
            Press(KeyCode.P);
            Assert.True(model.pause);
            EngineLoop.RunFrames(30);
            double paused = model.time;
            EngineLoop.RunFrames(60);
            Assert.Equal(paused, model.time);
            // Pausing gives no powerup: the guesses still show what they showed.
            Assert.Equal(shown, moments.ConvertAll(m => m.id));

            Press(KeyCode.R);
            Assert.False(model.pause);
            UILabel countDown = GameObject.Find("Rhythm").GetComponentsInChildren<CountDownView>(true)[0].label;
            EngineLoop.Step();
            Assert.Equal("3", countDown.text);
            Assert.True(RunFor(() => model.resumeTime <= 0, 10));
            RunToSongTime(paused + 1);
            Assert.Null(results);
        }

        [Fact]
        public void QASkipEndsTheRoundAsALoss()
        {
            Launch();
            StartPlaying();
            RunToSongTime(3);
            DevToolsView devTools = GameObject.Find("Rhythm").GetComponentsInChildren<DevToolsView>(true)[0];
            Assert.True(UICamera.Click(devTools.skip.gameObject));
            Assert.True(RunFor(() => results != null, 5), "no RHYTHM_COMPLETE");
            Assert.False(results.victory);
            Assert.True(model.failed);
        }
    }
}
