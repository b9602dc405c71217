using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Common.Views;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.Viewboards;
using VIEW.RENRODEX.Tutorial;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Quests, viewboards, avatar appearance, the A/B variation self-test
    /// and the adventure's camera modes, each through the game's own code.
    /// </summary>
    [Collection("Engine")]
    public class QuestTests : IDisposable
    {
        private readonly string root;
        private readonly List<string> log = new List<string>();

        public QuestTests()
        {
            root = Path.Combine(Path.GetTempPath(), "quest-tests-" + Guid.NewGuid().ToString("N"));
            Fixture.Fresh(root);
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Fixture.End();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Steps frames until the condition holds, for up to 20 s: downloads finish on other
        /// threads, so the frames also leave them time.
        /// </summary>
        private static bool Until(Func<bool> condition)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 20)
            {
                EngineLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (log)
            {
                log.Add(type + ": " + condition);
            }
        }

        // ---- quests ------------------------------------------------------------------------------------

        private static GameObject QuestIconObject()
        {
            UnityEngine.Object icon = Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(QuestIcon)));
            return ((QuestIcon)icon).gameObject;
        }

        /// <summary>
        /// The adventure fills the quest model from its goals; the HUD shows the quest's icon
        /// marked NEW; the icon opens the status page of steps; a step's go button starts its goal;
        /// a completed goal is saved, and the next session's quest has that step done and the next
        /// one open, its icon marked UPDATED.
        /// </summary>
        [Fact]
        public void AdventureQuestIsShownStartedAndItsProgressSaved()
        {
            string adventureId = "quest_adv_" + Guid.NewGuid().ToString("N");
            AdvContext adv = StartAdventureWorld(adventureId, null);
            IAdvModel model = adv.injectionBinder.GetInstance<IAdvModel>();
            IQuestModel quests = adv.injectionBinder.GetInstance<IQuestModel>();

            ActiveQuest quest = Assert.Single(quests.active.Values);
            Assert.Equal("A day out", quest.VO.title);
            Assert.Equal(new[] { "meet_guide", "market" }, quest.VO.steps.ConvertAll(s => s.id).ToArray());
            Assert.Equal(ObjectiveState.New, quest.progress.state);
            Assert.Equal(ObjectiveState.New, quest.stepProgress[0].state);
            Assert.Equal(ObjectiveState.NotAquired, quest.stepProgress[1].state);

            // The HUD icon, marked NEW and highlighted until pressed.
            Assert.True(quests.questIconVisible);
            GameObject icon = QuestIconObject();
            QuestIcon markers = icon.GetComponent<QuestIcon>();
            Assert.True(markers.statusNew.activeSelf);
            Assert.False(markers.statusUpdated.activeSelf);
            ITutorialService tutorial = adv.injectionBinder.GetInstance<ITutorialService>();
            Assert.True(tutorial.highlights[HighlightStyle.QUEST_INDICATOR].ContainsKey(icon.GetComponent<UIWidget>()));

            // The icon opens the status page: the quest's title and one row per step, the open
            // step with its go button, the other locked; seeing it moves the quest on from NEW.
            Assert.True(UICamera.Click(icon));
            EngineLoop.Step();
            Assert.True(quests.questStatusVisible);
            Assert.False(quests.questIconVisible);
            QuestStatusView page = (QuestStatusView)UnityEngine.Object.FindObjectOfType(typeof(QuestStatusView));
            Assert.Equal("A day out", page.titleLabel.text);
            Assert.Equal(2, page.stepListGrid.transform.childCount);
            Transform current = page.stepListGrid.transform.GetChild(0);
            Assert.StartsWith("QuestStepView_Current", current.name);
            Assert.StartsWith("QuestStepView_NotStarted", page.stepListGrid.transform.GetChild(1).name);
            Assert.Equal("Meet Maya", current.GetComponentInChildren<UILabel>().text);
            Assert.Equal(ObjectiveState.InProgress, quest.progress.state);

            // The go button starts that goal in the adventure and closes the page.
            List<string> started = new List<string>();
            adv.dispatcher.AddListener(AdvEvents.COMMAND_START_GOAL, (IEvent e) => started.Add((string)e.data));
            UIButton go = current.GetComponentInChildren<UIButton>();
            Assert.EndsWith("?tool=meet_guide_button", go.name);
            Assert.True(UICamera.Click(go.gameObject));
            EngineLoop.Step();
            Assert.Equal(new[] { "meet_guide" }, started.ToArray());
            Assert.True(model.sessionFirstGoalEngaged);
            Assert.False(quests.questStatusVisible);

            // The goal is played to its end: its progress is saved (written to disk, as the
            // Loader's timer does each second).
            model.getGoalByID("meet_guide").isComplete = true;
            PersistenceModel.main.update();

            // The next session, on the same save: the saved goal completes its step and opens the
            // next, and the status page opens by itself to show it (which counts as seen).
            Fixture.Fresh(null);
            adv = StartAdventureWorld(adventureId, null);
            quests = adv.injectionBinder.GetInstance<IQuestModel>();
            quest = Assert.Single(quests.active.Values);
            Assert.Equal(ObjectiveState.Rewarded, quest.stepProgress[0].state);
            Assert.Equal(ObjectiveState.New, quest.stepProgress[1].state);
            Assert.True(quests.questStatusVisible);
            page = (QuestStatusView)UnityEngine.Object.FindObjectOfType(typeof(QuestStatusView));
            // Both steps open now (a new player's adventure draws a done step like an open one).
            Assert.True(quests.showGoalStatusAsGreyUntilAGoalisComplete);
            Assert.StartsWith("QuestStepView_Current", page.stepListGrid.transform.GetChild(0).name);
            Assert.StartsWith("QuestStepView_Current", page.stepListGrid.transform.GetChild(1).name);
            Assert.Equal(ObjectiveState.InProgress, quest.progress.state);

            // Closed, the HUD icon is back; left idle (the adventure camera's UI_IDLE), the icon is
            // marked UPDATED to draw the player back.
            Assert.True(UICamera.Click(page.closeButton.gameObject));
            Assert.False(quests.questStatusVisible);
            Assert.True(quests.questIconVisible);
            adv.crossContextDispatcher.Dispatch("UI_IDLE");
            EngineLoop.Step();
            Assert.Equal(ObjectiveState.Updated, quest.progress.state);
            markers = QuestIconObject().GetComponent<QuestIcon>();
            Assert.True(markers.statusUpdated.activeSelf);
            Assert.False(markers.statusNew.activeSelf);
        }

        // ---- the adventure's world: viewboards and camera modes ---------------------------------------

        // The launch sheet as the map holds it: the activity and the sample adventure sheet it plays.
        private const string WorldLaunch = @"{
            ""activities"": [ { ""id"": ""ID"", ""name"": ""Sample adventure"" } ],
            ""adventure_activities"": [ { ""id"": ""ID"", ""json_data_sheet"": ""adv_sample"" } ],
            ""skill_level"": [ { ""id"": ""beginner"", ""objectives"": """" } ] }";

        /// <summary>
        /// The sample adventure played in the Adventure scene up to its world set up
        /// (SetupWorldCommand), in the sample level; screen replaces the sheet's Screens row (id,
        /// pipe-separated media) of the level's board.
        /// </summary>
        private AdvContext StartAdventureWorld(string activity, ScreenDataVO screen)
        {
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            EngineLoop.LoadScene("Adventure");
            GameObject adventure = ((AdvRoot)UnityEngine.Object.FindObjectOfType(typeof(AdvRoot))).gameObject;
            AdvContext adv = (AdvContext)adventure.GetComponent<AdvRoot>().context;
            IAdvModel model = adv.injectionBinder.GetInstance<IAdvModel>();
            adv.injectionBinder.GetInstance<IObjectivesModel>().OverrideJSON(WorldLaunch.Replace("ID", activity));
            adv.injectionBinder.GetInstance<IMiniGameDataModel>().activity = activity;
            adv.dispatcher.AddListener("MODEL_DATA_SHEET_CHANGED", () =>
            {
                if (screen != null)
                {
                    // In place of the sheet's row for the level's board.
                    screen.ResolveData();
                    model.screens.RemoveAll(row => row.id == screen.id);
                    model.screens.Add(screen);
                }
            });
            Fixture.PreloadAvatars(adv.injectionBinder.GetInstance<IDownloadService>());
            bool up = Until(() => AdvFiniteController.main != null && AdvFiniteController.main.state.step == AdvFlowStep.PLAYING);
            Assert.True(up, "world not set up: " + string.Join(" | ", log.Where(l => !l.StartsWith("Log:")).Take(10)));
            return adv;
        }

        /// <summary>
        /// The sheet's screen becomes a channel of its media (one decoder per URL: images and a
        /// movie); the viewboard in the level is tuned to it by the first tap and shows the image
        /// once downloaded; a tap on an image goes to the next item; on the movie, which plays once
        /// downloaded (its sound on a speaker), a tap pauses and the next plays again.
        /// </summary>
        [Fact]
        public void ViewboardIsTunedToItsScreenChannelAndTapsGoToTheNextItemOrPlayAndPause()
        {
            // A 1x1 PNG, twice, and a movie file, in the game's content as media.
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            string first = Path.Combine(root, "first.png");
            string second = Path.Combine(root, "second.png");
            string movie = Path.Combine(root, "clip.ogv");
            File.WriteAllBytes(first, png);
            File.WriteAllBytes(second, png);
            File.WriteAllBytes(movie, new byte[32000]);
            string id = "board";
            ScreenDataVO screen = new ScreenDataVO
            {
                id = id,
                media = new Uri(first).AbsoluteUri + "|" + new Uri(second).AbsoluteUri + "|" + new Uri(movie).AbsoluteUri
            };
            StartAdventureWorld("adv_viewboard", screen);

            Channel channel = ChannelGuide.Instance.GetChannel(id);
            Assert.NotNull(channel);
            IDecoder firstImage = channel.decoder;
            Assert.Equal("Streaming Image", firstImage.material.name);

            GameObject board = GameObject.Find(ArtLabels.Viewboard + ":board");
            Assert.NotNull(board.GetComponent<ViewboardView>());
            Renderer renderer = board.GetComponent<Renderer>();
            Assert.Equal("Standard", renderer.sharedMaterials[0].shader.name);

            // The first tap tunes the board: it shows the channel's image, once downloaded.
            board.SendMessage("OnClicked");
            Assert.Same(firstImage.material, renderer.sharedMaterials[0]);
            Assert.True(Until(() => firstImage.material.mainTexture != null), "image not shown");
            Assert.Equal("Unlit/Texture", firstImage.material.shader.name);

            // An image takes no click itself: the tap goes to the next item. This one is a touch where
            // the main camera sees the board, the ray from it hitting the board.
            // The player turns the camera to the board, past the guide who stands between.
            Camera.main.transform.position = board.transform.position - new Vector3(0f, 0f, 5f);
            Assert.True(Player.Scenes.Type("!tap " + board.name));
            EngineLoop.Step();
            Player.Scenes.ReleaseKeys();
            Assert.NotSame(firstImage, channel.decoder);
            Assert.Equal("Streaming Image", channel.decoder.material.name);
            Assert.Same(channel.decoder.material, renderer.sharedMaterials[0]);

            // The movie: shown and playing once downloaded, its sound on a speaker.
            board.SendMessage("OnClicked");
            IDecoder film = channel.decoder;
            Assert.Same(film.material, renderer.sharedMaterials[0]);
            Func<bool> speaking = () => GameObject.Find("Viewboard Audio Source") != null;
            Assert.True(Until(() => film.material.name == "Streaming Movie Unlit" && speaking()), "movie not playing");
            Assert.IsType<MovieTexture>(film.material.mainTexture);
            Assert.True(((MovieTexture)film.material.mainTexture).isPlaying);

            // A tap on the movie pauses it, the next plays it again; the channel stays on it.
            board.SendMessage("OnClicked");
            EngineLoop.Step();
            Assert.False(((MovieTexture)film.material.mainTexture).isPlaying);
            Assert.False(speaking());
            board.SendMessage("OnClicked");
            Assert.True(((MovieTexture)film.material.mainTexture).isPlaying);
            Assert.True(speaking());
            Assert.Same(film, channel.decoder);

            // Once its length (two seconds of sound) has played, the movie ends and the channel goes on.
            Assert.True(Until(() => !((MovieTexture)film.material.mainTexture).isPlaying && channel.decoder != film), "movie never ended");
        }

        /// <summary>
        /// The adventure's camera rig (SetupWorldCommand's copy of the level's camera prefab):
        /// engaging a goal points the face camera at the speaker, a focus request switches to the
        /// asked mode, leaving the goal returns to the orbit camera with collision prevention,
        /// and left idle the camera reports UI_IDLE.
        /// </summary>
        [Fact]
        public void CameraSwitchesModesAsTheAdventureEngagesFocusesAndLeavesGoals()
        {
            AdvContext adv = StartAdventureWorld("adv_camera_" + Guid.NewGuid().ToString("N"), null);
            IAdvModel model = adv.injectionBinder.GetInstance<IAdvModel>();
            CamControl cam = (CamControl)UnityEngine.Object.FindObjectOfType(typeof(CamControl));
            Assert.NotNull(cam.GetComponent<CamView>());
            Type[] modes = { typeof(OrbitalCam), typeof(CollisionPrevention), typeof(FaceCam), typeof(FollowCam),
                             typeof(FirstPersonCam), typeof(SimpleCam), typeof(StationaryCam) };
            Func<Behaviour[]> enabled = () => cam.GetComponents<Behaviour>()
                .Where(b => b.enabled && modes.Contains(b.GetType())).ToArray();

            // Engaged: the guide speaks the first line, the face camera on her.
            adv.dispatcher.Dispatch(AdvEvents.COMMAND_ENGAGE_GOAL, model.getGoalByID("meet_guide"));
            Assert.True(Until(() => model.activeGoal != null), "goal not engaged");
            Assert.Equal("GUIDE", cam.actor.id);
            Assert.IsType<FaceCam>(Assert.Single(enabled()));

            // A focus request (the focus action) follows the player.
            adv.dispatcher.Dispatch(ControllerEvent.CHANGE_FOCUS, new FocusParams { actor = model.getActorByID("PLAYER"), camType = CamType.FOLLOW });
            Assert.Equal("PLAYER", cam.actor.id);
            Assert.IsType<FollowCam>(Assert.Single(enabled()));

            // Leaving the goal (the leave button): the orbit camera, with collision prevention.
            adv.dispatcher.Dispatch("COMMAND_DISENGAGE_GOAL");
            EngineLoop.Step();
            Assert.Null(model.activeGoal);
            Assert.Equal(new[] { typeof(CollisionPrevention), typeof(OrbitalCam) },
                         enabled().Select(b => b.GetType()).OrderBy(t => t.Name).ToArray());

            // Eight seconds with nothing going on: UI_IDLE, once.
            int idle = 0;
            adv.crossContextDispatcher.AddListener("UI_IDLE", () => idle++);
            EngineLoop.RunFrames((int)(9 / EngineLoop.FixedDeltaTime));
            Assert.Equal(1, idle);
        }

        // ---- avatar appearance -------------------------------------------------------------------------

        private static Color MeshColor(GameObject avatar, string mesh)
        {
            foreach (SkinnedMeshRenderer renderer in avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                if (renderer.name == mesh)
                {
                    return renderer.sharedMaterials[0].color;
                }
            }
            throw new KeyNotFoundException(mesh);
        }

        private static bool MeshShown(GameObject avatar, string mesh)
        {
            foreach (Transform t in avatar.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == mesh)
                {
                    return t.gameObject.activeInHierarchy;
                }
            }
            throw new KeyNotFoundException(mesh);
        }

        /// <summary>
        /// The avatar bundle is preloaded (as the first-time menu does); an actor built from the
        /// appearance CSV (Resources Generated/avatars) shows its gender's model with the listed
        /// meshes coloured; the JSON appearance then switches meshes, colours and bone offsets; the
        /// bone pose is copied onto another skeleton (GetBoneMorphs, ApplyBoneMorphs).
        /// </summary>
        [Fact]
        public void AvatarAppearanceIsAppliedFromItsCsvAndJson()
        {
            // From the program's start: the first-time menu preloads the avatar bundle (content
            // assets/objects/avatars).
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            EngineLoop.LoadScene(Player.Scenes.FIRST);
            Assert.True(Until(() => AvatarData.Instance.Ready));

            // CSV: the male model only, its body and hair coloured, the hat not listed so hidden.
            GameObject actor = AvatarData.Instance.CreateAvatar("caucasian_male1");
            Assert.True(actor.transform.Find("male").gameObject.activeSelf);
            Assert.False(actor.transform.Find("female").gameObject.activeSelf);
            Assert.True(MeshShown(actor, "body_m"));
            Assert.True(MeshShown(actor, "hair_m"));
            Assert.False(MeshShown(actor, "hat_m"));
            Assert.Equal(new Color(0xC6 / 255f, 0x86 / 255f, 0x42 / 255f), MeshColor(actor, "body_m"));
            Assert.Equal(new Color(0x3B / 255f, 0x24 / 255f, 0x17 / 255f), MeshColor(actor, "hair_m"));
            Assert.NotNull(actor.GetComponent<CapsuleCollider>());

            // JSON: the hat and body listed (the hair not), with colours; the head bone moved up
            // and scaled.
            const string json = @"{ ""model"": ""male"",
                ""meshes"": [ { ""name"": ""body_m"", ""materials"": [ { ""name"": ""skin"", ""shader"": ""Standard"",
                                ""properties"": [ { ""type"": ""color"", ""name"": ""_Color"", ""values"": [ ""1"", ""0.5"", ""0"", ""1"" ] } ] } ] },
                              { ""name"": ""hat_m"", ""materials"": [ { ""name"": ""felt"", ""shader"": ""Standard"",
                                ""properties"": [ { ""type"": ""color"", ""name"": ""_Color"", ""values"": [ ""0"", ""0"", ""1"", ""1"" ] } ] } ] } ],
                ""bones"": [ { ""name"": ""male_head"", ""transform"": { ""position"": [ ""0"", ""0.1"", ""0"" ], ""rotation"": [ ""0"", ""0"", ""0"" ], ""scale"": [ ""1.2"", ""1.2"", ""1.2"" ] } } ] }";
            AppearanceJSONParser parser = actor.AddComponent<AppearanceJSONParser>();
            parser.InitializeAppearance(json);
            parser.UpdateAppearance();
            Assert.Equal("male", parser.GetModel());
            Assert.True(MeshShown(actor, "hat_m"));
            Assert.False(MeshShown(actor, "hair_m"));
            Assert.Equal(new Color(1f, 128 / 255f, 0f), MeshColor(actor, "body_m"));
            Assert.Equal(new Color(0f, 0f, 1f), MeshColor(actor, "hat_m"));
            Transform head = actor.transform.Find("male/male_head");
            Assert.Equal(0.1f, head.localPosition.y, 4);
            Assert.Equal(1.2f, head.localScale.x, 4);
            Assert.Contains("male_head", parser.onlyBoneJSON);
            // The appearance dump writes each shown mesh's materials as the shader manifest lists them.
            actor.AddComponent<AvatarShaderManifest>();
            string dump = actor.AddComponent<AppearanceJSONDump>().ToString();
            Assert.Contains("\"name\":\"body_m\",\"materials\":[{\"name\":\"Standard (Instance)\",\"shader\":\"Standard\",\"properties\":[{\"name\":\"_MainTex\"", dump);

            // The morphed skeleton's pose, copied onto a second actor.
            actor.AddComponent<GetBoneMorphs>();
            GameObject other = AvatarData.Instance.CreateAvatar("caucasian_male1");
            other.AddComponent<ApplyBoneMorphs>();
            EngineLoop.RunFrames(2);
            Assert.Equal(1.2f, other.transform.Find("male/male_head").localScale.x, 4);
        }

        /// <summary>
        /// VariationTestMain runs its A/B patch-selection cases at start: every case picks the
        /// segments its weights and the user id give, and logs True.
        /// </summary>
        [Fact]
        public void VariationSelfTestPassesEveryCase()
        {
            GetPatchesHelper.resetABTests();
            new GameObject("VariationTest").AddComponent<VariationTestMain>();
            EngineLoop.Step();

            List<string> results = log.FindAll(l => l.StartsWith("Log: VariationTestMain "));
            Assert.Equal(10, results.Count);
            Assert.Empty(results.FindAll(l => !l.EndsWith(": True")));
            Assert.Empty(log.FindAll(l => l.StartsWith("Error:")));
        }
    }
}
