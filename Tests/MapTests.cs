/*
 * Drives the map's jobs through the real Map scene and the content's own launch, strings and
 * config sheets. Each test calls StartMap first: it loads the scene, takes the MapContext, runs
 * optional setup, patches the three sheets into one and feeds it to the objectives model, then
 * waits for the map's buttons. Tests act through console lines (Type), dispatcher commands,
 * PostOffice messages and UI clicks, and check Globals, the injected models and the captured log.
 * Dispose clears the Facebook test account, stops the log capture, ends the fixture and deletes
 * the test's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Facebook.Unity;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Common.Views;
using VIEW.RENRODEX.Jug.Map;
using VIEW.RENRODEX.Tutorial;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The map's jobs, through MapContext in the player's Map scene, with the content's launch
    /// sheet (launch, strings and config patched together, as the variations name them): browse,
    /// change difficulty, confirm (with the friends leaderboard), launch, advance after play, and the dev sheet loader.
    /// </summary>
    [Collection("Engine")]
    public class MapTests : IDisposable
    {
        /// <summary>
        /// A per-instance temporary folder, named with a GUID, that Dispose deletes with everything
        /// in it.
        /// </summary>
        private readonly string root;
        /// <summary>
        /// Every message logged while the test runs; exceptions carry their stack trace. It serves
        /// as an assertion message and is searched for popup and launch lines.
        /// </summary>
        private readonly List<string> log = new List<string>();
        /// <summary>
        /// Kept in a field so Dispose can remove the same delegate it added.
        /// </summary>
        private readonly Application.LogCallback capture;
        /// <summary>
        /// Null until StartMap runs, so Get and anything using the context must come after it.
        /// </summary>
        private MapContext context;

        public MapTests()
        {
            root = Path.Combine(Path.GetTempPath(), "map-tests-" + Guid.NewGuid().ToString("N"));
            Fixture.Fresh(root);
            // Only exceptions keep the stack trace, which keeps ordinary lines short for the
            // StartsWith and equality checks.
            capture = (condition, stackTrace, type) => log.Add(type == LogType.Exception ? condition + "\n" + stackTrace : condition);
            Application.logMessageReceived += capture;
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
        }

        public void Dispose()
        {
            // Resets the test account so a login made in one test does not carry into the next.
            FB.SetTestAccount(null, null, null);
            Application.logMessageReceived -= capture;
            Fixture.End();
            // The recursive delete removes whatever the test wrote under its root.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Resolves a binding from the map's injection binder; only valid after StartMap has set
        /// the context.
        /// </summary>
        private T Get<T>()
        {
            return context.injectionBinder.GetInstance<T>();
        }

        /// <summary>
        /// Loads the Map scene with the launch sheet in place (and whatever the test sets before
        /// the sheet is read), and runs frames until the map's buttons are filled.
        /// </summary>
        private void StartMap(Action beforeSheet = null)
        {
            EngineLoop.LoadScene("Map");
            context = (MapContext)Find<MapRoot>().context;
            // The Loader's root runs the coroutines that load modules.
            Get<IVCTModel>().root = Find<MapRoot>();
            // Setup runs before the sheet is read, so the buttons are built from the progress and
            // resources it sets.
            if (beforeSheet != null)
            {
                beforeSheet();
            }
            // The sheets are read from the content folder copied next to the test binaries, not
            // from the scene.
            string config = Path.Combine(AppContext.BaseDirectory, "Assets/StreamingAssets/content/standalone/config");
            string[] sheets = { "launch", "strings", "config" };
            // Patch is given the three texts in the order launch, strings, config, with their
            // names alongside.
            string json = Get<IPatchesService>().Patch(sheets.Select(s => File.ReadAllText(Path.Combine(config, s))).ToArray(), sheets);
            Get<IObjectivesModel>().OverrideJSON(json);
            // Waits until the first adventure's button exists; on timeout the whole log becomes
            // the failure message.
            Assert.True(EngineLoop.RunUntil(() => Button("adv_1") != null, 30), string.Join("\n", log));
        }

        /// <summary>
        /// Returns the first object Unity finds of that type, or null when there is none.
        /// </summary>
        private static T Find<T>() where T : UnityEngine.Object
        {
            T[] found = UnityEngine.Object.FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Null either when the map has no button for the id or when the button has no
        /// AdventureButtonView.
        /// </summary>
        private static AdventureButtonView Button(string id)
        {
            GameObject go = MapAdventuresData.GetButton(id);
            return go == null ? null : go.GetComponent<AdventureButtonView>();
        }

        /// <summary>
        /// Runs one console line, then two frames so the commands it dispatches take effect before
        /// the next assertion.
        /// </summary>
        private static void Type(string line)
        {
            ShellExecuter.Instance.Execute(line);
            EngineLoop.RunFrames(2);
        }

        private static MapConfirmView Confirm()
        {
            return Find<MapConfirmView>();
        }

        [Fact]
        public void MapShowsTheSkillLevelsActivitiesWithStarsHighlightFocusAndNextPrev()
        {
            // adv_1 is complete with 80% accuracy before the sheet is read, so its button shows
            // the achievement and the highlight moves on.
            StartMap(() =>
            {
                Globals.Instance.Set("progress.activities.adv_1.complete", true);
                Globals.Instance.Set("progress.activities.adv_1.best_accuracy", 80);
            });

            Assert.Equal("beginner", Globals.Instance.Get<string>("prefs.skillLevel"));
            Assert.Equal("objective_1", Get<IMapModel>().map);
            Assert.NotNull(Button("adv_1_pronun"));
            Assert.NotNull(Button("adv_2"));
            Assert.True(Get<IWidgetService>().Contains("map_button_adv_1"));
            // adv_1 is done with 80% (two accuracy stars of 50/75/100), so adv_1_pronun is next.
            AdventureButtonView done = Button("adv_1");
            Assert.True(done.elements.AchievementDisplay.activeSelf);
            Assert.True(done.elements.accuracy2.enabled);
            Assert.False(done.elements.accuracy3.enabled);
            Assert.False(done.elements.BoughtButLocked.activeSelf);
            Assert.False(done.elements.highlight.enabled);
            Assert.True(Button("adv_1_pronun").elements.highlight.enabled);
            Assert.False(Button("adv_2").elements.highlight.enabled);

            // Focusing adv_2 scrolls the map container; the test checks only that its z position
            // changed, not by how much.
            GameObject maps = Find<MapDexView>().gameObject;
            float before = maps.transform.position.z;
            Type("map_focus adv_2 true");
            Assert.NotEqual(before, maps.transform.position.z);

            // One objective at this level: no next map. The next level has two.
            Assert.False(Find<MapNextView>().elements.button.gameObject.activeInHierarchy);
            // Skill up switches to the intermediate level, whose first objective is objective_2;
            // the extra frames let the map views refresh.
            Type("map_skill_up");
            EngineLoop.RunFrames(5);
            Assert.Equal("objective_2", Get<IMapModel>().map);
            // Next steps the map index 0 to 1 (objective_2 to objective_3); Prev brings it back to
            // 0 and objective_2.
            Assert.True(UICamera.Click(Find<MapNextView>().elements.button.gameObject));
            EngineLoop.RunFrames(5);
            Assert.Equal(1, Get<IMapModel>().index);
            Assert.Equal("objective_3", Get<IMapModel>().map);
            Assert.True(UICamera.Click(Find<MapPrevView>().elements.button.gameObject));
            EngineLoop.RunFrames(5);
            Assert.Equal(0, Get<IMapModel>().index);
            Assert.Equal("objective_2", Get<IMapModel>().map);
        }

        [Fact]
        public void SkillUpAndDownChangeTheMapsDifficulty()
        {
            StartMap();

            // Skill up trims the map to the intermediate level's two activities; skill down
            // restores the beginner map's six, in sheet order.
            Type("map_skill_up");
            Assert.Equal("intermediate", Globals.Instance.Get<string>("prefs.skillLevel"));
            Assert.Equal("objective_2", Get<IMapModel>().map);
            Assert.Equal(new[] { "adv_2", "adv_2_pronun" }, Get<IMapModel>().adventures);

            Type("map_skill_down");
            Assert.Equal("beginner", Globals.Instance.Get<string>("prefs.skillLevel"));
            Assert.Equal("objective_1", Get<IMapModel>().map);
            Assert.Equal(new[] { "adv_1", "adv_1_pronun", "adv_2", "adv_2_pronun", "mini_level_1", "mini_level_1_pronun" }, Get<IMapModel>().adventures);
        }

        [Fact]
        public void ConfirmShowsTheAdventureAndPlaySpendsEnergyOrQueuesTheEnergyPopup()
        {
            // Energy is set to 1 before the sheet is read, enough for exactly one first play.
            StartMap(() => Globals.Instance.Set("progress.resources.energy", 1));

            // An activity the player has not unlocked asks for the subscription, which stays unpaid.
            Get<IObjectivesModel>().activities["adv_2"].unlock = "adv_2_unlock";
            Type("map_confirm adv_2");
            Assert.Contains(log, l => l.StartsWith("subscribe_popup"));
            Assert.Null(Confirm());
            Get<IObjectivesModel>().activities["adv_2"].unlock = null;

            Type("map_confirm adv_1");
            MapConfirmView view = Confirm();
            Assert.True(view != null, string.Join("\n", log));
            Assert.Equal("At the cafe", view.title.text);
            Assert.Equal("Order a drink and say thank you.", view.description.text);
            List<string> words = view.vocabGrid.GetComponentsInChildren<UILabel>().Select(l => l.text).ToList();
            // Labels are read in hierarchy order, so the vocabulary must appear in the sheet's
            // order.
            Assert.Equal(new[] { "hello", "thank you" }, words);
            // The first accuracy star stays hidden because adv_1 has no progress in this test.
            Assert.False(view.accStar1.gameObject.activeSelf);

            // Play costs adv_energy_firstplay (1) and launches the adventure.
            Assert.True(UICamera.Click(view.playButton.gameObject));
            EngineLoop.RunFrames(2);
            // Trace: 1 energy minus the first-play cost of 1 leaves 0.
            Assert.Equal(0, Globals.Instance.Get<int>("progress.resources.energy"));
            Assert.Equal("adv_1", Get<IMiniGameDataModel>().activity);

            // No energy left: the popup closes and the energy popup is queued before it reopens.
            Get<IMiniGameDataModel>().activity = null;
            EngineLoop.RunFrames(20);
            Type("map_confirm adv_2");
            Assert.True(UICamera.Click(Confirm().playButton.gameObject));
            EngineLoop.RunFrames(2);
            // With 0 energy the play launches nothing and a show_popup line is logged instead.
            Assert.Null(Get<IMiniGameDataModel>().activity);
            Assert.Contains(log, l => l.Contains("show_popup"));
        }

        /// <summary>
        /// The confirm popup's friends leaderboard: before a Facebook login, sample friends and the
        /// connect button. Logged in, the friends' rows for the adventure come from DynamoDB
        /// (BatchGetItem keyed by each friend and the adventure); the player's own score is posted
        /// (PutItem), and a saved score that differs from the local progress is posted again.
        /// </summary>
        [Fact]
        public void ConfirmLeaderboardShowsSampleFriendsThenTheFriendsScoresAfterLogin()
        {
            StartMap();
            Type("map_confirm adv_1");
            LeaderBoardView view = Confirm().GetComponentInChildren<LeaderBoardView>();
            // One frame lets the board fill its sample rows, which FriendRows returns sorted by
            // path.
            EngineLoop.Step();
            Assert.Equal(new[] { "social.friends.100000000000001", "social.friends.100000000000002", "social.friends.100000000000003" }, FriendRows(view));
            Assert.Equal("Alex Sample", Globals.Instance.Get<string>("social.friends.100000000000001.name"));
            Assert.True(view.fbConnectButton.activeSelf);
            Assert.False(view.fbInviteButton.activeSelf);

            // A friend has played the adventure (her device posted her score), and so has the
            // player on another device.
            foreach (string[] row in new[] { new[] { "f1", "96", "3" }, new[] { "me", "40", "1" } })
            {
                // Each seeded row is written to users_by_item keyed by user and adventure, with
                // perc and score as numbers.
                AmazonServiceResult<PutItemRequest, PutItemResponse> seeded = null;
                Dynamo().PutItemAsync(new PutItemRequest
                {
                    TableName = "users_by_item",
                    Item = new Dictionary<string, AttributeValue>
                    {
                        { "UserID", new AttributeValue { S = row[0] } }, { "ItemID", new AttributeValue { S = "adv_1" } },
                        { "perc", new AttributeValue { N = row[1] } }, { "score", new AttributeValue { N = row[2] } },
                    }
                }, r => seeded = r);
                // The write completes through a callback, so frames run until it arrives.
                Assert.True(EngineLoop.RunUntil(() => seeded != null, 20));
            }

            // The player logs in (console fb_login): the friends are read, and the board reloads.
            FB.SetTestAccount("me", "token-me", new Dictionary<string, string> { { "f1", "Ann" }, { "f2", "Bob" } });
            // Only f1 has a row for adv_1, so the board settles on one friend; f2 gets none.
            FacebookService.instance.ToggleLogin();
            Assert.True(EngineLoop.RunUntil(() => FriendRows(view).Length == 1, 20));
            Assert.Equal(new[] { "social.friends.f1" }, FriendRows(view));
            Assert.Equal("Ann", Globals.Instance.Get<string>("social.friends.f1.name"));
            Assert.Equal("3", Globals.Instance.Get<string>("social.friends.f1.score"));
            // The saved perc 96 is shown with a percent sign; score stays the raw star count.
            Assert.Equal("96%", Globals.Instance.Get<string>("social.friends.f1.perc"));
            // Extra frames let the connect button give way to the invite button after login.
            EngineLoop.RunFrames(40);
            Assert.False(view.fbConnectButton.activeSelf);
            Assert.True(view.fbInviteButton.activeSelf);
            // No local score here yet: the login's check of previous scores leaves the saved row.
            Assert.Equal("1", Mine()["score"].N);

            // The player's score is posted; later the local progress is better, and the check of
            // previous scores posts it again.
            LeaderBoard.Instance.PostScore("adv_1", "2", 70);
            // Trace: the posted score 2 and 70% differ from local progress later set to 3 stars
            // and 85%, so UpdatePreviousScores posts again and the saved row reads 3 and 85.
            EngineLoop.RunFrames(2);
            Globals.Instance.Set("progress.activities.adv_1.stars", "3");
            Globals.Instance.Set("progress.activities.adv_1.perc", 85);
            LeaderBoard.Instance.UpdatePreviousScores();
            EngineLoop.RunFrames(3);
            Dictionary<string, AttributeValue> mine = Mine();
            Assert.Equal("3", mine["score"].N);
            Assert.Equal("85", mine["perc"].N);

            // The player's saved row for the adventure.
            Dictionary<string, AttributeValue> Mine()
            {
                // Reads the player's row for adv_1 with a single-key BatchGetItem; Assert.Single
                // fails if the response holds no row or more than one.
                AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse> got = null;
                Dynamo().BatchGetItemAsync(new BatchGetItemRequest
                {
                    RequestItems = new Dictionary<string, KeysAndAttributes>
                    {
                        { "users_by_item", new KeysAndAttributes { Keys = new List<Dictionary<string, AttributeValue>>
                            { new Dictionary<string, AttributeValue> { { "UserID", new AttributeValue { S = "me" } }, { "ItemID", new AttributeValue { S = "adv_1" } } } } } }
                    }
                }, r => got = r);
                Assert.True(EngineLoop.RunUntil(() => got != null, 20));
                return Assert.Single(got.Response.Responses["users_by_item"]);
            }
        }

        /// <summary>
        /// A new client for each call, signed with Cognito identity credentials in the same US East
        /// 1 region.
        /// </summary>
        private static AmazonDynamoDBClient Dynamo()
        {
            return new AmazonDynamoDBClient(new CognitoAWSCredentials("pool", RegionEndpoint.USEast1), RegionEndpoint.USEast1);
        }

        /// <summary>
        /// Each row's data path, sorted ordinally so the comparison does not depend on the order
        /// rows sit in the hierarchy.
        /// </summary>
        private static string[] FriendRows(LeaderBoardView view)
        {
            return view.GetComponentsInChildren<UIDataProviderParent>().Select(row => row.Path).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void LaunchStartsTheAdventureModule()
        {
            StartMap();

            // The adventure module loads across frames, so the test waits until the module manager
            // holds it.
            context.dispatcher.Dispatch("COMMAND_LAUNCH_ADVENTURE", "adv_2");
            Assert.True(EngineLoop.RunUntil(() => Get<IModuleManagerService>().Contains("Adventure"), 30));
            Assert.Equal("adv_2", Get<IMiniGameDataModel>().activity);
            Assert.Contains(log, l => l == "Starting adventure adv_2");
        }

        [Fact]
        public void RestartPostedByTheAdventureRelaunchesIt()
        {
            StartMap();
            // The restart arrives as a message on the map's queue and is acted on only when the
            // queue is processed.
            PostOffice.Instance.Post("map", "map_start_adv adv_2");
            PostOffice.Instance.Process("map");

            Assert.True(EngineLoop.RunUntil(() => Get<IModuleManagerService>().Contains("Adventure"), 30));
            Assert.Equal("adv_2", Get<IMiniGameDataModel>().activity);
        }

        [Fact]
        public void RefocusAfterAFinishedAdventureAdvancesToItsPronunciation()
        {
            StartMap();
            IModuleManagerService modules = Get<IModuleManagerService>();
            context.dispatcher.Dispatch("COMMAND_LAUNCH_ADVENTURE", "adv_1");
            Assert.True(EngineLoop.RunUntil(() => modules.Contains("Adventure"), 30));
            // The advance message is queued while the adventure runs; removing the adventure
            // returns to the map, which then handles it.
            PostOffice.Instance.Post("map", "map_advance false adv_1");

            modules.Remove("Adventure");
            EngineLoop.RunFrames(10);

            Assert.True(modules.Contains("Map"));
            // Finishing adv_1 moves the last-played activity on to its pronunciation activity and
            // sets that activity's sheet.
            Assert.Equal("adv_1_pronun", Globals.Instance.Get<string>("progress.effects.lastPlayed"));
            Assert.Equal("adv_1_pronun", Globals.Instance.Get<string>("runtime.pronunciation.activity"));
            Assert.Equal("pronun_sample", Globals.Instance.Get<string>("runtime.pronunciation.sheet"));
        }

        [Fact]
        public void DevSpreadsheetLoaderPatchesInAnActivityAndStartsTheAdventure()
        {
            StartMap();

            // The loader registers the sheet as an activity keyed by the command's own name, and
            // its false argument is expected to leave isMale false.
            Type("load_adventure_spreadsheet adv_sample false");

            Assert.Equal("load_adventure_spreadsheet", Get<IMiniGameDataModel>().activity);
            Assert.False(Get<IGameConfigModel>().isMale);
            Assert.True(Get<IObjectivesModel>().activities.ContainsKey("load_adventure_spreadsheet"));
            Assert.Equal("adv_sample", Globals.Instance.Get<string>("sheet.adventure_activities.load_adventure_spreadsheet.json_data_sheet"));
            // adv_1 is still present, so the loaded activity is added to the objectives, not
            // replacing them.
            Assert.True(Get<IObjectivesModel>().activities.ContainsKey("adv_1"));
        }
    }
}
