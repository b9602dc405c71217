using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Loader;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The start, run as the player runs it: the scenes it registers, the first scene loaded,
    /// and frames stepped.
    /// </summary>
    [Collection("Engine")]
    public class BootTests : PlayerRun
    {
        private static bool Loaded(string scene)
        {
            try
            {
                // Loaded, though Preserve may have moved its root out of it (DontDestroyOnLoad).
                SceneManager.GetSceneByName(scene).GetRootGameObjects();
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        [Fact]
        public void BootWaitsForManifestAndRemoteSaveThenStartsTheFirstModules()
        {
            string[] firstModules = { "Tutorial", "QA_UI", "FirstTimeMenu" };
            List<string> registered = new List<string>(Array.FindAll(firstModules, Application.CanStreamedLevelBeLoaded));
            Assert.NotEmpty(registered);

            Assert.True(RunFor(() => registered.TrueForAll(Loaded)));

            LoaderRoot loader = (LoaderRoot)UnityEngine.Object.FindObjectOfType(typeof(LoaderRoot));
            IManifestService manifest = ((MVCSContext)loader.context).injectionBinder.GetInstance<IManifestService>();
            Assert.True(manifest.Ready);
            Assert.True(PersistenceModel.main.remoteReady);
        }

        /// <summary>
        /// A host that cannot be reached (the content folder, env.host, is not where the player
        /// runs) shows the connection error with its Retry button, and Retry boots once the host
        /// is there.
        /// </summary>
        [Fact]
        public void HostThatIsDownShowsTheConnectionErrorAndRetryBootsOnceItIsUp()
        {
            string player = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(root);
            Directory.SetCurrentDirectory(root);
            try
            {
                Assert.True(RunFor(() => VIEW.RENRODEX.Tutorial.Widgets.Instance.Contains("connection_retry")));
            }
            finally
            {
                Directory.SetCurrentDirectory(player);
            }
            Assert.False(Loaded("FirstTimeMenu"));
            Assert.True(Player.Scenes.Type("press connection_retry"));
            Assert.True(RunFor(() => Loaded("FirstTimeMenu")));
        }

        [Fact]
        public void ReviewWordsPostTheRatingAndTheIntroPlays()
        {
            // The review endpoint (env.json's reviewDivertURL) pointed at a listener on this machine.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/review/";
            free.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            string posted = null;
            listener.GetContextAsync().ContinueWith(t =>
            {
                string body = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
                t.Result.Response.Close();
                posted = t.Result.Request.HttpMethod + " " + body;
            });
            try
            {
                Type("review_app");
                Assert.Contains("Review Command only works on Android", log);

                EnvModel.instance.reviewDivertURL = url;
                Type("set_var feedback.rating 4");
                Type("review_divert");
                Assert.True(RunFor(() => posted != null));
                Assert.StartsWith("POST client_id=", posted);
                Assert.Contains("&rating=4&feedback=&platform=standalone&", posted);

                Type("set_var env.playIntro true");
                Type("play_intro");
                Assert.False(Globals.Instance.Get<bool>("prefs.introWatched"));
                Type("set_var prefs.nativeLanguage Spanish");
                Type("play_intro");
                Assert.True(Globals.Instance.Get<bool>("prefs.introWatched"));
                // Other languages play the config sheet's intro.
                Globals.Instance.Set("prefs.introWatched", false);
                Type("set_var prefs.nativeLanguage English");
                Type("set_var sheet.config.intro_video.value intro/Lisa_intro.mp4");
                Type("play_intro");
                Assert.True(Globals.Instance.Get<bool>("prefs.introWatched"));
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void TypedLineThatThrowsIsLoggedAndTheNextLineRuns()
        {
            Assert.True(RunFor(() => Loaded("Tutorial") && Player.Scenes.Type("tut_arrow menu_button ninety")));
            Assert.Contains(log, l => l.StartsWith("FormatException"));
            Assert.True(Player.Scenes.Type("set_var boot.test.y 7"));
            Assert.True(Player.Scenes.Type("print_var boot.test.y"));
            Assert.Equal("7", log[log.Count - 1]);
        }

        /// <summary>
        /// Loader console lines that had slipped: set_save puts back a text taken by get_save
        /// (the console hands its words, the text's spaces among them), and set_fps sets the
        /// frame rate.
        /// </summary>
        [Fact]
        public void SetSaveRestoresASavedTextAndSetFpsSetsTheFrameRate()
        {
            Assert.True(RunFor(() => Loaded("FirstTimeMenu") && Player.Scenes.Type("set_var prefs.gender male")));
            string saved = PersistenceModel.main.getFullStateString();
            Assert.True(Player.Scenes.Type("set_var prefs.gender female"));
            Assert.True(Player.Scenes.Type("set_save " + saved));
            Assert.Equal("male", VIEW.RENRODEX.Common.Model.Globals.Instance.Get<string>("prefs.gender"));

            Assert.True(Player.Scenes.Type("set_fps 20"));
            EngineLoop.Step();
            Assert.Equal(0.05f, Time.deltaTime, 4);
        }

        /// <summary>
        /// An event on the game-wide bus runs the command bound under its name (the analytics event
        /// the mailing-list popup sends when it opens), and each analytics service gets its own parameters: the fields Lyks
        /// adds do not reach Firebase, and Lyks sends its form to its host.
        /// </summary>
        [Fact]
        public void GameWideBusReachesBoundCommandsAndEachAnalyticsServiceGetsItsOwnParameters()
        {
            Assert.True(RunFor(() => Loaded("FirstTimeMenu")));
            EnvModel.instance.useAnalytics = true;
            Dispatcher.Instance.Dispatch("COMMAND_ANALYTICS", new AnalyticsParams
            {
                type = AnalyticsEventType.EVENT, category = "MAP", name = "MAILING_LIST", label = "opened"
            });
            Assert.Contains("FirebaseAnalytics.LogEvent: MAILING_LIST_opened [action=MAILING_LIST, label=opened]", log);

            AllAnalyticsServices.instance.LogEvent("MAP", "TEST", "copy", 1, new Dictionary<string, string> { { "k", "v" } });
            string firebase = log.FindLast(l => l.StartsWith("FirebaseAnalytics.LogEvent: ") && l.Contains("k=v"));
            Assert.DoesNotContain("eventLabel", firebase);
            Assert.True(RunFor(() => log.Exists(l => l.Contains("https://api.analytics.example/process/stats"))));
        }

        /// <summary>
        /// A Lyks share (after its Facebook log-in) is sent as a stat; its failed answer fails the
        /// share with the error popup instead of leaving it pending.
        /// </summary>
        [Fact]
        public void LyksShareGetsTheAnswerOfItsStat()
        {
            Assert.True(RunFor(() => Loaded("FirstTimeMenu")));
            LoaderRoot loader = (LoaderRoot)UnityEngine.Object.FindObjectOfType(typeof(LoaderRoot));
            ILyksService lyks = ((MVCSContext)loader.context).injectionBinder.GetInstance<ILyksService>(AnalyticsServiceType.LYKS);
            Facebook.Unity.FB.SetTestAccount("me", "token", null);
            try
            {
                lyks.Share(new VIEW.RENRODEX.Jug.Common.SocialShareParams { activityID = "adv_1" });
                Assert.True(RunFor(() => log.Contains("LyksAnalyticsService: Failed share operation")));
                Assert.Contains("FirebaseAnalytics.SetCurrentScreen: popup_ErrorConfirmWindow ()", log);
            }
            finally
            {
                Facebook.Unity.FB.SetTestAccount(null, null, null);
            }
        }
    }
}
