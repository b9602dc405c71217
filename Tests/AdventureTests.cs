using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.QAUI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The adventure module's jobs, through AdvContext in the Adventure scene: the sample adventure
    /// (content config/adv_sample, level bundle levels/adv_sample_level) played from its sheet to
    /// the end, the console commands of AdvCommands, and the test harness started from its scene
    /// (its adventure built in code by COMMAND_SETUP_ADVENTURE_TEST).
    /// </summary>
    [Collection("Engine")]
    public class AdventureTests : IDisposable
    {
        // The launch sheet as the map's objectives hold it: the activity and the adventure data
        // sheet it plays.
        const string Launch = @"{
            ""activities"": [ { ""id"": ""ID"", ""name"": ""Sample adventure"" } ],
            ""adventure_activities"": [ { ""id"": ""ID"", ""json_data_sheet"": ""adv_sample"" } ],
            ""skill_level"": [ { ""id"": ""beginner"", ""objectives"": """" } ] }";

        AdvContext context;
        IAdvModel model;
        GameObject root;

        public AdventureTests()
        {
            Fixture.Fresh(Path.Combine(Path.GetTempPath(), "adventure-tests-" + Guid.NewGuid().ToString("N")), true);
            Player.Scenes.RegisterAll();
        }

        public void Dispose()
        {
            Fixture.End();
        }

        /// <summary>
        /// Loads the Adventure scene and readies its context as the map leaves it: the activity
        /// chosen and the objectives loaded.
        /// </summary>
        private void StartAdventure(string activity)
        {
            EngineLoop.LoadScene("Adventure");
            root = ((AdvRoot)UnityEngine.Object.FindObjectOfType(typeof(AdvRoot))).gameObject;
            context = (AdvContext)root.GetComponent<AdvRoot>().context;
            model = context.injectionBinder.GetInstance<IAdvModel>();
            context.injectionBinder.GetInstance<IObjectivesModel>().OverrideJSON(Launch.Replace("ID", activity));
            context.injectionBinder.GetInstance<IMiniGameDataModel>().activity = activity;

            Fixture.PreloadAvatars(context.injectionBinder.GetInstance<IDownloadService>());
        }

        private static bool Until(Func<bool> done, int frames = 5000)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < frames && !done() && clock.ElapsedMilliseconds < 30000; i++)
            {
                EngineLoop.Step();
                if (i % 20 == 19)
                {
                    System.Threading.Thread.Sleep(2);
                }
            }
            return done();
        }

        private static AdvFlowStep Step
        {
            get { return AdvFiniteController.main.state.step; }
        }

        private string Running
        {
            get { return model.activeScriptElement != null ? model.activeScriptElement.actionStr : null; }
        }

        /// <summary>Presses OK on the open prompt.</summary>
        private void Ok()
        {
            Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<ConfirmView>().Length > 0, 50), "no prompt open");
            foreach (ConfirmView prompt in UnityEngine.Object.FindObjectsOfType<ConfirmView>())
            {
                prompt.Close();
            }
        }

        private void Answer(int choice)
        {
            // The conversation UI reports the answer chosen: below zero is the correct answer,
            // from zero the index of a wrong one.
            context.dispatcher.Dispatch("ANSWER_CHOSEN", choice);
        }

        /// <summary>
        /// Engages a goal as arriving at it does (COMMAND_ENGAGE_GOAL); the cast walks to or is
        /// teleported to its marks.
        /// </summary>
        private void Engage(string goalId)
        {
            context.dispatcher.Dispatch(AdvEvents.COMMAND_ENGAGE_GOAL, model.getGoalByID(goalId));
            Assert.True(Until(() => model.activeGoal != null && model.activeGoal.id == goalId), "goal " + goalId + " not engaged");
        }

        [Fact]
        public void SampleAdventureIsPlayedFromItsSheetToTheEnd()
        {
            StartAdventure("adv_sample_play");

            // Load chain: sheet, level bundle and scene, rules check, world set up.
            Assert.True(Until(() => Step == AdvFlowStep.PLAYING), "world not set up, flow step " + Step);
            Assert.Equal("adv_sample", model.sheet);
            Assert.Equal("adv_sample_play", model.id);
            // The QA panel's activity and mod.
            IQAUIInterfaceModel qa = context.injectionBinder.GetInstance<IQAUIInterfaceModel>();
            Assert.Equal(new[] { "adv_sample_play", "NORMAL" }, new[] { qa.activityID, qa.modType });
            Assert.Equal(new[] { "meet_guide", "market" }, model.goals.Select(g => g.id).ToArray());
            Assert.Equal(new[] { "prompt", "input_choice", "prompt", "input_wordscramble" },
                         model.getGoalByID("meet_guide").scriptElements.Select(e => e.actionStr).ToArray());
            Assert.Equal("AdvSampleLevel", model.configValues.level_name);
            Assert.NotNull(GameObject.FindGameObjectWithTag(Tags.LevelSetup));
            Assert.Equal("meet_guide", model.currentGoal.id);
            Transform player = model.getActorByID("PLAYER").gameObject.transform;
            Assert.True(Until(() => player.position == new Vector3(0f, 0f, -1f), 10), "player not on its mark");
            // A vocab object's label is shown and hidden by its commands.
            IVocabLabelModel labels = context.injectionBinder.GetInstance<IVocabLabelModel>();
            GameObject cat = GameObject.Find("vocab_cat");
            context.dispatcher.Dispatch("COMMAND_SHOW_LABEL", cat);
            Assert.Contains(cat, labels.ActiveLabels);
            context.dispatcher.Dispatch("COMMAND_HIDE_LABEL", cat);
            Assert.DoesNotContain(cat, labels.ActiveLabels);

            // The first goal, started from its balloon: the player heads for it.
            context.dispatcher.Dispatch(AdvEvents.COMMAND_START_GOAL, "meet_guide");
            Assert.True(model.isPlayerMoving);
            Engage("meet_guide");

            Assert.Equal("prompt", Running);
            Ok();
            Assert.True(Until(() => Running == "input_choice", 100));
            Answer(0);
            // Wrong: the correction prompt runs and rewinds to the question.
            Assert.True(Until(() => Running == "prompt", 100));
            Ok();
            Assert.True(Until(() => Running == "input_choice", 100));
            Answer(-1);
            // Right: the correction is skipped.
            Assert.True(Until(() => Running == "input_wordscramble", 100));
            // The scramble's question is the subtitle.
            Assert.True(Until(() => model.subtitle == "What's your name?", 100), "subtitle: " + model.subtitle);
            Answer(-1);

            Assert.True(Until(() => model.getGoalByID("meet_guide").isComplete && model.activeGoal == null, 100));
            // Its quest step is done, the next one open.
            Assert.Equal(VIEW.RENRODEX.Jug.Quest.ObjectiveState.Rewarded, context.injectionBinder.GetInstance<VIEW.RENRODEX.Jug.Quest.IQuestModel>().getActiveQuestStep("meet_guide").progress.state);
            Assert.NotEqual(VIEW.RENRODEX.Jug.Quest.ObjectiveState.Rewarded, context.injectionBinder.GetInstance<VIEW.RENRODEX.Jug.Quest.IQuestModel>().getActiveQuestStep("market").progress.state);
            Assert.Equal("market", model.currentGoal.id);
            Assert.Equal("market", model.nextGoal.id);

            // The market is 20 m away: the player walks there, and arriving engages it.
            Assert.True(Until(() => model.activeGoal != null && model.activeGoal.id == "market", 1000), "market not reached");
            Assert.True(Vector3.Distance(new Vector3(20f, 0f, -1f), player.position) < 0.5f);
            Ok();
            Assert.True(Until(() => Running == "input_sorting", 100));
            // Before the sorting the basket is put on the stall (spawn_item, from the object pack).
            Assert.Equal(new Vector3(22f, 0f, 2f), GameObject.Find("basket").transform.position);
            Answer(0);
            Assert.True(Until(() => Running == "prompt", 100));
            bool allDone = false;
            context.dispatcher.AddListener("MODEL_ALL_GOALS_COMPLETED", () => allDone = true);
            Ok();

            Assert.True(Until(() => allDone, 100));
            Assert.True(model.complete);
            Assert.Equal(AdvFlowStep.COMPLETE, Step);
            Assert.Contains(root.GetComponentsInChildren<Transform>(true), t => t.name == ShowEndAdventureUI.POPUP + "(Clone)");

            // Back to the map from the reward popup, the progress kept.
            bool moduleComplete = false;
            context.dispatcher.AddListener("MODULE_COMPLETE", () => moduleComplete = true);
            AdvFiniteController.main.state.CompleteExit(false);
            Assert.True(moduleComplete);
            Assert.Equal(2, model.activityState.GetGoalsCompleted());
        }

        [Fact]
        public void AnAdventureStartedOverForgetsItsSavedGoals()
        {
            // The first goal saved as done (its elements, under the mod and activity), and the
            // adventure started over (Play, Replay).
            for (int i = 1; i <= 4; i++)
            {
                PersistenceModel.main.setBool("NORMALadv_sample_over.meet_guide_SE_" + i, true);
            }
            Globals.Instance.Set("runtime.activities.adv_sample_over.reset_on_start", true);
            StartAdventure("adv_sample_over");
            Assert.True(Until(() => Step == AdvFlowStep.PLAYING), "world not set up, flow step " + Step);
            Assert.False(model.getGoalByID("meet_guide").isComplete);
            Assert.Equal("meet_guide", model.currentGoal.id);
        }

        [Fact]
        public void ConsoleCommandsOfAdvCommandsDriveTheAdventure()
        {
            StartAdventure("adv_sample_console");
            Assert.True(Until(() => Step == AdvFlowStep.PLAYING), "world not set up, flow step " + Step);
            List<string> log = new List<string>();
            Application.LogCallback listener = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += listener;
            try
            {
                // goal: places the cast and starts the goal.
                ShellExecuter.Instance.Execute("goal meet_guide");
                Assert.Equal("meet_guide", model.nextGoal.id);
                Engage("meet_guide");

                ShellExecuter.Instance.Execute("show_goal_id");
                Assert.Contains("Goal: meet_guide, script element 1/4 (prompt)", log);

                // skip_current_script_element: the prompt is skipped, the question runs.
                ShellExecuter.Instance.Execute("skip_current_script_element");
                Assert.True(Until(() => Running == "input_choice", 100));

                // skip_current_goal: the goal completes and the next one starts.
                ShellExecuter.Instance.Execute("skip_current_goal");
                Assert.True(Until(() => model.activeGoal == null, 100));
                Assert.True(model.getGoalByID("meet_guide").isComplete);
                Assert.Equal("market", model.nextGoal.id);

                // adv_fail: the adventure ends failed, its goals not all done; the reward popup
                // opens.
                ShellExecuter.Instance.Execute("adv_fail");
                Assert.Contains("Adventure adv_sample_console failed: 1 conversations", log);
                Assert.Contains(root.GetComponentsInChildren<Transform>(true), t => t.name == ShowEndAdventureUI.POPUP + "(Clone)");

                // quit_adventure true: quits and asks the map to start the adventure again.
                bool moduleComplete = false;
                context.dispatcher.AddListener("MODULE_COMPLETE", () => moduleComplete = true);
                ShellExecuter.Instance.Execute("quit_adventure true");
                Assert.True(Until(() => moduleComplete, 10));
                Assert.True(model.dataProvider.Get<bool>("this.runtime.reset_on_start"));
            }
            finally
            {
                Application.logMessageReceived -= listener;
            }
        }

        [Fact]
        public void SaidAnswersGoThroughTheRecordButtonToTheQuestions()
        {
            using (SpeechServer.StandInSpeechServer server = SpeechServer.StandInSpeechServer.Start())
            {
                StartAdventure("adv_sample_voice");
                context.injectionBinder.GetInstance<EnvModel>();
                Globals.Instance.Set("env.voiceServer", server.Url);
                Assert.True(Until(() => Step == AdvFlowStep.PLAYING), "world not set up, flow step " + Step);
                Engage("meet_guide");
                Ok();
                Assert.True(Until(() => Running == "input_choice", 100));

                // Two words said: the two-word answer, a wrong one; the correction runs.
                Speak(2);
                Assert.True(Frames.RunFor(() => Running == "prompt"), "no answer from two words");
                Ok();
                Assert.True(Until(() => Running == "input_choice", 100));
                // Answered right (by tap); then four words said: the scramble's sentence, which
                // ends the goal.
                Answer(-1);
                Assert.True(Until(() => Running == "input_wordscramble", 100));
                Speak(4);
                Assert.True(Frames.RunFor(() => model.getGoalByID("meet_guide").isComplete), "no sentence from four words");
            }
        }

        /// <summary>
        /// Holds the conversation's record button (widget "adv_record") while the microphone hears
        /// that many words (bursts of tone, 0.3 s each, a quarter second apart).
        /// </summary>
        private static void Speak(int words)
        {
            const int RATE = VIEW.RENRODEX.Jug.Pronunciation.MicrophoneDataScript.RECORDING_FREQ;
            List<float> voice = new List<float>();
            for (int w = 0; w < words; w++)
            {
                for (int i = 0; i < RATE * 3 / 10; i++)
                {
                    voice.Add(0.4f * (float)Math.Sin(2 * Math.PI * 220 * i / RATE));
                }
                voice.AddRange(new float[RATE / 4]);
            }
            // Once the recorder takes a new recording (its last answer handled).
            Assert.True(Frames.RunFor(() => new[] { "", "idle" }.Contains(Convert.ToString(Globals.Instance.Get("runtime.pronunciation.recording.state")))
                                            && Globals.Instance.Get<bool>("runtime.pronunciation.recording.enabled")), "recorder busy: " + Globals.Instance.Get("runtime.pronunciation.recording.state") + " " + Globals.Instance.Get("runtime.pronunciation.recording.enabled"));
            GameObject record = UnityEngine.Object.FindObjectsOfType<UIButton>().Select(b => b.gameObject)
                .First(go => go.name.EndsWith("?tool=adv_record"));
            Microphone.Feed(voice.ToArray());
            UICamera.Press(record, true);
            for (int i = 0; i < (int)Math.Ceiling(voice.Count / (float)RATE / EngineLoop.FixedDeltaTime) + 5; i++)
            {
                EngineLoop.Step();
            }
            UICamera.Press(record, false);
        }

        [Fact]
        public void TestHarnessStartsFromItsSceneAndSetsUpItsAdventure()
        {
            // As the player starts it (its first-scene argument): the harness loads the Loader,
            // which starts the adventure as a test with the harness's local avatars and level.
            ShellExecuter.Instance.console = null;
            Player.Scenes.Prepare();
            EngineLoop.LoadScene(Player.AdventureScene.TEST_HARNESS);

            Assert.True(Until(() => AdvModel.Instance != null && AdvModel.Instance.id == AdvStartCommand.TEST_ACTIVITY
                                    && Step == AdvFlowStep.PLAYING), "harness adventure not set up");
            model = AdvModel.Instance;
            Assert.Equal(new[] { "first_convo", "second" }, model.goals.Select(g => g.id).ToArray());
            Assert.Equal("first_convo", model.currentGoal.id);
            Assert.Equal(new[] { "PLAYER", "COMPANION", "PERSON1" }, model.actors.Select(a => a.id).ToArray());
            Assert.Equal(new[] { "play_animation", "prompt", "navigate", "navigate" },
                         model.getGoalByID("first_convo").scriptElements.Select(e => e.actionStr).ToArray());
            Assert.True(model.configValues.use_native_goals);
            // The cast on the harness level's marks.
            Assert.True(Until(() => model.getActorByID("PLAYER").gameObject.transform.position == new Vector3(0f, 0f, -1f), 10), "player not on its mark");
            // The first goal's navigate rows: after its prompt the companion walks to middle@loc2.
            ShellExecuter.Instance.Execute("goal first_convo");
            Ok();
            Assert.True(Until(() => Vector3.Distance(model.getActorByID("COMPANION").gameObject.transform.position, new Vector3(20f, 0f, 1f)) < 0.1f), "companion not at loc2");
        }
    }
}
