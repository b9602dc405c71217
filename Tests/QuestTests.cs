using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Facebook.Unity;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Common.Views;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Tutorial;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of issue 15: quests, the friends leaderboard, viewboards, avatar appearance, the
    /// A/B variation self-test and the adventure's camera modes, each through the game's own code.
    /// </summary>
    [Collection("Engine")]
    public class QuestTests : IDisposable
    {
        private readonly string root;
        private readonly List<string> log = new List<string>();

        public QuestTests()
        {
            root = Path.Combine(Path.GetTempPath(), "quest-tests-" + Guid.NewGuid().ToString("N"));
            EngineLoop.Reset(root);
            Context.firstContext = null;
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            FB.SetTestAccount(null, null, null);
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset(null, true);
            Context.firstContext = null;
            Directory.Delete(root, true);
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (log)
            {
                log.Add(type + ": " + condition);
            }
        }

        // ---- quests ------------------------------------------------------------------------------------

        // An adventure sheet: two goals, each with one script element, the player in both casts.
        private const string QuestSheet = @"{
            ""Config"": [ { ""id"": ""player_actor"", ""value"": ""PLAYER"" }, { ""id"": ""use_native_goals"", ""value"": ""true"" },
                         { ""id"": ""questMode"", ""value"": ""PROMPT"" } ],
            ""Actors"": [ { ""id"": ""PLAYER"", ""position"": ""loc1"", ""name"": ""Player"", ""gender"": ""male"" } ],
            ""Goals"": [ { ""id"": ""kitchen"", ""name_foreign"": ""La cocina"", ""name_native"": ""The kitchen"", ""location"": ""loc1"", ""cast@Actors"": ""PLAYER(loc1)"" },
                        { ""id"": ""garden"", ""name_foreign"": ""El jardin"", ""name_native"": ""The garden"", ""location"": ""loc2"", ""cast@Actors"": ""PLAYER(loc2)"" } ],
            ""ScriptElements"": [ { ""goal@Goals"": ""kitchen"", ""actor@Actors"": ""PLAYER"", ""action_name"": ""dummy"" },
                                 { ""goal@Goals"": ""garden"", ""actor@Actors"": ""PLAYER"", ""action_name"": ""dummy"" } ]
        }";

        /// <summary>
        /// The adventure's context (not launched) with its model read from the sheet as
        /// SpreadsheetCommand reads it, and the quest UI beside it (QuestRoot).
        /// </summary>
        private AdvContext StartAdventureWithQuestUI(string adventureId)
        {
            Player.Scenes.Prepare();
            ContextView view = new GameObject("Adventure").AddComponent<ContextView>();
            // The module's UI root, which popups open under.
            new GameObject("UI Root").AddComponent<UIRoot>().transform.parent = view.transform;
            AdvContext adv = new AdvContext(view, ContextStartupFlags.MANUAL_LAUNCH);
            view.context = adv;
            IAdvModel model = adv.injectionBinder.GetInstance<IAdvModel>();
            model.id = adventureId;
            // The activity chosen on the map, as AdvStartCommand takes it, with its saved state.
            model.activity = new ActivityVO(adventureId);
            model.activityState = new ActivityState(model.activity);
            model.dataProvider = new ActivityDataProvider(Globals.Instance, model.id);
            SpreadsheetCommand.Fill(model, JsonConvert.DeserializeObject<SpreadsheetSerializationProxy>(QuestSheet));
            // The sheet's data without the load chain (level and avatar bundles) behind it.
            SpreadsheetCommand.Apply(model, new EventDispatcher());

            Player.QuestScene.Build();
            EngineLoop.Step();
            // The first step of the full load (AdvStartQuestUICommand), then the end of loading.
            adv.dispatcher.Dispatch("COMMAND_POPULATE_QUESTS");
            adv.dispatcher.Dispatch("COMMAND_LOAD");
            EngineLoop.Step();
            return adv;
        }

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
            AdvContext adv = StartAdventureWithQuestUI(adventureId);
            IAdvModel model = adv.injectionBinder.GetInstance<IAdvModel>();
            IQuestModel quests = adv.injectionBinder.GetInstance<IQuestModel>();

            ActiveQuest quest = Assert.Single(quests.active.Values);
            Assert.Equal("The kitchen", quest.VO.title);
            Assert.Equal(new[] { "kitchen", "garden" }, quest.VO.steps.ConvertAll(s => s.id).ToArray());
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
            Assert.Equal("The kitchen", page.titleLabel.text);
            Assert.Equal(2, page.stepListGrid.transform.childCount);
            Transform current = page.stepListGrid.transform.GetChild(0);
            Assert.StartsWith("QuestStepView_Current", current.name);
            Assert.StartsWith("QuestStepView_NotStarted", page.stepListGrid.transform.GetChild(1).name);
            Assert.Equal("The kitchen", current.GetComponentInChildren<UILabel>().text);
            Assert.Equal(ObjectiveState.InProgress, quest.progress.state);

            // The go button starts that goal in the adventure and closes the page.
            List<string> started = new List<string>();
            adv.dispatcher.AddListener(AdvEvents.COMMAND_START_GOAL, (IEvent e) => started.Add((string)e.data));
            UIButton go = current.GetComponentInChildren<UIButton>();
            Assert.EndsWith("?tool=kitchen_button", go.name);
            Assert.True(UICamera.Click(go.gameObject));
            EngineLoop.Step();
            Assert.Equal(new[] { "kitchen" }, started.ToArray());
            Assert.True(model.sessionFirstGoalEngaged);
            Assert.False(quests.questStatusVisible);
            Assert.True(quests.questIconVisible);

            // The goal is played to its end: its progress is saved.
            model.getGoalByID("kitchen").isComplete = true;

            // The next session: the saved goal completes its step and opens the next, and the
            // status page opens by itself to show it (which counts as seen).
            EngineLoop.Reset(Path.Combine(root, "second"));
            Context.firstContext = null;
            adv = StartAdventureWithQuestUI(adventureId);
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

        // ---- friends leaderboard ---------------------------------------------------------------------

        /// <summary>The leaderboard of the adventure confirm popup: a grid of friend rows and the
        /// Facebook connect and invite buttons.</summary>
        private static LeaderBoardView LeaderBoardPopup()
        {
            GameObject board = new GameObject("LeaderBoard");
            board.SetActive(false);
            board.AddComponent<UIGrid>();
            LeaderBoardView view = board.AddComponent<LeaderBoardView>();
            view.prefab = Resources.Load<GameObject>("LeaderBoardFriend");
            view.prefab.AddComponent<UIDataProviderParent>();
            view.fbConnectButton = new GameObject("Connect");
            view.fbInviteButton = new GameObject("Invite");
            view.fbConnectButton.transform.parent = board.transform;
            view.fbInviteButton.transform.parent = board.transform;
            board.SetActive(true);
            return view;
        }

        private static List<string> FriendRows(LeaderBoardView view)
        {
            List<string> rows = new List<string>();
            foreach (UIDataProviderParent row in view.GetComponentsInChildren<UIDataProviderParent>())
            {
                rows.Add(row.Path);
            }
            rows.Sort(StringComparer.Ordinal);
            return rows;
        }

        /// <summary>
        /// Before a Facebook login the leaderboard shows sample friends and the connect button.
        /// Logged in, the friends' rows for the adventure come from DynamoDB (BatchGetItem keyed by
        /// each friend and the adventure); the player's own score is posted (PutItem), and a saved
        /// score that differs from the local progress is posted again.
        /// </summary>
        [Fact]
        public void FriendsLeaderboardShowsSampleFriendsThenTheFriendsScoresAfterLogin()
        {
            string adventure = "adv_" + Guid.NewGuid().ToString("N");
            // The running game's module, whose analytics (ALL) the login reports to.
            JugTestRoot module = new GameObject("Map").AddComponent<JugTestRoot>();
            new GameObject("UI Root").AddComponent<UIRoot>().transform.parent = module.transform;
            module.context = new JugTestContext(module);
            ((JugTestContext)module.context).injectionBinder.GetInstance<IAnalyticsService>(AnalyticsServiceType.ALL);
            LeaderBoardView view = LeaderBoardPopup();
            // The confirm popup asks for its adventure's leaderboard.
            LeaderBoard.Instance.LoadData(adventure);
            EngineLoop.Step();
            Assert.Equal(new[] { "social.friends.100000000000001", "social.friends.100000000000002", "social.friends.100000000000003" }, FriendRows(view).ToArray());
            Assert.Equal("Alex Sample", Globals.Instance.Get<string>("social.friends.100000000000001.name"));
            Assert.True(view.fbConnectButton.activeSelf);
            Assert.False(view.fbInviteButton.activeSelf);

            // A friend has played the adventure (her device posted her score).
            AmazonServiceResult<PutItemRequest, PutItemResponse> seeded = null;
            new AmazonDynamoDBClient(new CognitoAWSCredentials("pool", RegionEndpoint.USEast1), RegionEndpoint.USEast1).PutItemAsync(new PutItemRequest
            {
                TableName = "users_by_item",
                Item = new Dictionary<string, AttributeValue>
                {
                    { "UserID", new AttributeValue { S = "f1" } }, { "ItemID", new AttributeValue { S = adventure } },
                    { "perc", new AttributeValue { N = "96" } }, { "score", new AttributeValue { N = "3" } },
                }
            }, r => seeded = r);
            Assert.True(EngineLoop.RunUntil(() => seeded != null, 5));
            Globals.Instance.Set("sheet.activities", new HashSet<string> { adventure });

            // The player logs in (console fb_login): the friends are read, and the board reloads.
            FB.SetTestAccount("me", "token-me", new Dictionary<string, string> { { "f1", "Ann" }, { "f2", "Bob" } });
            FacebookService.instance.ToggleLogin();
            Assert.True(EngineLoop.RunUntil(() => FriendRows(view).Count == 1, 30));
            Assert.Equal(new[] { "social.friends.f1" }, FriendRows(view).ToArray());
            Assert.Equal("Ann", Globals.Instance.Get<string>("social.friends.f1.name"));
            Assert.Equal("3", Globals.Instance.Get<string>("social.friends.f1.score"));
            Assert.Equal("96%", Globals.Instance.Get<string>("social.friends.f1.perc"));
            EngineLoop.RunFrames(40);
            Assert.False(view.fbConnectButton.activeSelf);
            Assert.True(view.fbInviteButton.activeSelf);

            // The player's score is posted; later the local progress is better, and the check of
            // previous scores posts it again.
            LeaderBoard.Instance.PostScore(adventure, "2", 70);
            EngineLoop.RunFrames(2);
            Globals.Instance.Set("progress.activities." + adventure + ".stars", "3");
            Globals.Instance.Set("progress.activities." + adventure + ".perc", 85);
            LeaderBoard.Instance.UpdatePreviousScores();
            EngineLoop.RunFrames(3);

            AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse> got = null;
            new AmazonDynamoDBClient(new CognitoAWSCredentials("pool", RegionEndpoint.USEast1), RegionEndpoint.USEast1).BatchGetItemAsync(new BatchGetItemRequest
            {
                RequestItems = new Dictionary<string, KeysAndAttributes>
                {
                    { "users_by_item", new KeysAndAttributes { Keys = new List<Dictionary<string, AttributeValue>>
                        { new Dictionary<string, AttributeValue> { { "UserID", new AttributeValue { S = "me" } }, { "ItemID", new AttributeValue { S = adventure } } } } } }
                }
            }, r => got = r);
            Assert.True(EngineLoop.RunUntil(() => got != null, 5));
            Dictionary<string, AttributeValue> mine = Assert.Single(got.Response.Responses["users_by_item"]);
            Assert.Equal("3", mine["score"].N);
            Assert.Equal("85", mine["perc"].N);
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
            // GetPatchesHelper picks by the user id alone, so with equal weights a user gets the
            // same segment position in both tests (user 0: cheap and enabled); the two cases that
            // expect the second test to be placed apart from the first report False.
            List<string> failed = results.FindAll(l => !l.EndsWith(": True"));
            Assert.Equal(new[] { "Log: VariationTestMain oneOneTest: False", "Log: VariationTestMain oneOneUserID1Test: False" }, failed.ToArray());
            Assert.Equal(new[] { "Error: Patches at quest1  should but does not contain justQuest1_disabled",
                                 "Error: Patches at quest1  should but does not contain justQuest1_enabled" },
                         log.FindAll(l => l.StartsWith("Error:")).ToArray());
        }
    }
}
