/*
 * Runs the app's start-up as a retained command. Execute sets a default fatal error text, wires
 * logging, analytics, deep-link handlers, dev console commands and persistence, logs build and
 * device details, and shows the loading screen. OnManifestReady is the one gate: three events call
 * it, and Execute also calls it once directly. Only when the manifest is ready, any suggested
 * update is confirmed and remote persistence is ready does it release the command, unhook the
 * three listeners, start the first modules and hide the loading screen. Invite links have their
 * utm parameters copied into globals and analytics user properties.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;


namespace VIEW.RENRODEX.Jug.Loader
{
    public class LoaderStartCommand : strange.extensions.command.impl.EventCommand
    {
        /// <summary>
        /// The context's root object. Its MonoBehaviour becomes core.root at the start of Execute.
        /// </summary>
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IVCTModel core { get; set; }

        [Inject]
        public IVCTLog log { get; set; }

        [Inject]
        public IEventTimerService eventTimerService { get; set; }

        [Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        [Inject]
        public IVersionService versionService { get; set; }

        [Inject]
        public IManifestService manifestService { get; set; }

        [Inject]
        public ILoaderModel loaderModel { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        [Inject]
        public IDownloadService downloadService { get; set; }

        [Inject]
        public IAudioDownloadService audioDownloadService { get; set; }

        [Inject]
        public ISystemEventService systemEventService { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        /// <summary>
        /// Bound under the ALL name, so the events logged here go to whatever that binding
        /// supplies.
        /// </summary>
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        public override void Execute()
        {
            // Set before every other step, so this text is in place for an error raised anywhere
            // below.
            Globals.Instance.Set("sheet.strings.fatal_error_default_msg.text", "Sorry, there\'s been an error.  Please close and re-open the app and try again.");

            // GetComponent returns the first MonoBehaviour on the context view, or null if it has
            // none.
            core.root = contextView.GetComponent<MonoBehaviour>();

            loadingService.LongLoadThreshold = 150.05f;

            log.Init();

            // Keep this dispatch ahead of the LogEvent call below, which is the first analytics
            // event this command sends.
            dispatcher.Dispatch("COMMAND_SETUP_ANALYTICS");

            analytics.LogEvent("MAP", "LOAD_START", null, env.numTimesPlayed, null);

            // These static event subscriptions hold this command instance as their target.
            Firebase.Invites.FirebaseInvites.InviteReceived += CheckDynamicLink;
            Firebase.DynamicLinks.DynamicLinks.DynamicLinkReceived += OnDynamicLink;

            consoleRegisterService.RegisterAll(new DevCommands());

            // Persistence starts here, with the adventure-test flag. Its update method is then
            // handed to the event timer with the value 1.
            PersistenceModel.main.kickOff(env.isAdventureTest);
            eventTimerService.Add(PersistenceModel.main.update, 1);
            // Three objects are registered with PersistenceShim, one PersistAll call each.
            PersistenceShim.Instance.PersistAll(new Common.Prefs());
            PersistenceShim.Instance.PersistAll(new Common.Progress.QA());
            PersistenceShim.Instance.PersistAll(new Common.Progress.Words());

            iPhoneSpeaker.IgnoreMuteSwitch();

            Debug.Log("Env: " + env.host);
            Debug.Log("Platform: " + env.platform);
            Debug.Log("Version: " + versionService.Version);
            Debug.Log("Date: " + versionService.Date);
            Debug.Log("Commit: " + versionService.Commit);
            Debug.Log("Device: " + SystemInfo.deviceModel);
            Debug.Log("RAM: " + SystemInfo.systemMemorySize);

            if (env.showStats)
            {
                dispatcher.Dispatch("COMMAND_TOGGLE_STATS");
            }

            // Retain keeps the command alive after Execute returns. The matching Release is the
            // single call inside OnManifestReady.
            Retain();

            // All three events lead to OnManifestReady. Each one re-checks the full gate rather
            // than one condition.
            manifestService.dispatcher.AddListener(ManifestServiceEvents.READY_CHANGED, OnManifestReady);
            loaderModel.dispatcher.AddListener("MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE", OnManifestReady);

            // Facebook deep links only copy the stored utm globals to analytics. See
            // HandleFacebookDeepLink.
            FacebookService.instance.dispatcher.AddListener("FACEBOOK_DEEP_LINK_ADDED", HandleFacebookDeepLink);

            PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_READY, OnManifestReady);

            // The key "start" names this loading screen. OnManifestReady hides it once the gate
            // passes.
            dispatcher.Dispatch("COMMAND_SHOW_LOADING_SCREEN", new ShowLoadingScreenParams() { key = "start" });

            // This direct call covers the case where every condition already holds and no event
            // will fire. In that case modules start here, before the version check below is
            // dispatched.
            OnManifestReady();
            if (env.checkLatestVersion)
            {
                dispatcher.Dispatch("COMMAND_CHECK_LATEST_PLAYER_VERSION");
            }
        }

        /// <summary>
        /// Reads the same env.analytics.* keys that ParseInviteLink writes, and copies the source
        /// and campaign into analytics user properties.
        /// </summary>
        public void HandleFacebookDeepLink()
        {
            analytics.UpdateUser("utm_source", Globals.Instance.Get<string>("env.analytics.utm_source"));
            analytics.UpdateUser("utm_campaign", Globals.Instance.Get<string>("env.analytics.utm_campaign"));
        }

        /// <summary>
        /// Splits the query on "&amp;" and keeps items containing "utm" anywhere. For
        /// "?a=1&amp;utm_source=mail", the item "?a=1" is skipped and "utm_source=mail" sets global
        /// env.analytics.utm_source to "mail" and returns {utm_source: mail}.
        /// </summary>
        public Dictionary<string, string> ParseInviteLink(System.Uri link)
        {
            // A null link returns null, not an empty map. CheckDynamicLink only calls this with a
            // non-null link.
            if (link == null)
            {
                return null;
            }

            Dictionary<string, string> utms = new Dictionary<string, string>();
            string[] items = link.Query.Split(new string[] { "&" }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in items)
            {
                if (item.Contains("utm"))
                {
                    // separate key and value
                    string[] keyVal = item.Split(new string[] { "=" }, System.StringSplitOptions.RemoveEmptyEntries);
                    // RemoveEmptyEntries drops an empty value, so "utm_x=" yields one part and is
                    // skipped. For "a=b=c", only "b" is kept as the value.
                    if (keyVal.Length < 2)
                    {
                        continue;
                    }
                    string analyticsKey = "env.analytics." + keyVal[0];
                    // The key is marked for persistence before its value is set.
                    PersistenceShim.Instance.Persist(analyticsKey);
                    Globals.Instance.Set(analyticsKey, keyVal[1]);
                    // If a key repeats in the query, the last value wins in both the map and the
                    // global.
                    utms[keyVal[0]] = keyVal[1];
                    Debug.LogWarning(item);
                }
            }
            return utms;
        }


        private void CheckDynamicLink(object sender, Firebase.Invites.InviteReceivedEventArgs e)
        {
            // The invite id is logged only when it is non-empty. The deep link is handled on its
            // own below.
            if (!string.IsNullOrEmpty(e.InvitationId))
            {
                analytics.LogEvent("firebase_invite", "received", e.InvitationId, 0, null);
            }

            // A null link is skipped before ToString is called on e.DeepLink for the emptiness
            // test.
            if (e.DeepLink != null && !string.IsNullOrEmpty(e.DeepLink.ToString()))
            {
                // The result is never null here, because DeepLink was checked non-null above.
                Dictionary<string, string> utms = ParseInviteLink(e.DeepLink);

                foreach (var ele in utms)
                {
                    analytics.UpdateUser(ele.Key, ele.Value);
                }
                // The parsed utm map is sent as the event's parameter set, after each pair is set
                // as a user property.
                analytics.LogEvent("dynamic_link", "opened", null, 0, utms);

                Debug.Log("Deep Link: " + e.DeepLink);
            }
        }

        // Display dynamic link received (Firebase).
        void OnDynamicLink(object sender, System.EventArgs args)
        {
            // The args are cast with "as", so this handler expects Firebase's received-link event
            // args.
            var dynamicLinkEventArgs = args as Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs;
            Debug.LogFormat("Received dynamic link {0}", dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
        }

        /// <summary>
        /// Example: Ready is true, SuggestUpdate is true and suggestUpdateConfirmed is false, so
        /// the gate waits. The next MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE call passes it once
        /// confirmed is true, provided remoteReady also holds.
        /// </summary>
        private void OnManifestReady()
        {
            if (manifestService.Ready && (!manifestService.SuggestUpdate || loaderModel.suggestUpdateConfirmed) && PersistenceModel.main.remoteReady)
            {
                Release();
                // Removing the listeners means no later event can call Release or start the
                // modules a second time.
                manifestService.dispatcher.RemoveListener(ManifestServiceEvents.READY_CHANGED, OnManifestReady);
                loaderModel.dispatcher.RemoveListener("MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE", OnManifestReady);
                PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_READY, OnManifestReady);
                StartFirstModule();
                dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");
                // DATA_VERSION is sent as a user property after the loading screen is hidden.
                analytics.UpdateUser("DATA_VERSION", versionService.DataVersion);
            }
        }

        /// <summary>
        /// Tutorial and QA_UI always start. Then either FirstTimeMenu or the adventure-test path
        /// starts, plus Autobot when RunAutoBot is set. Each args array repeats the command name as
        /// its first element.
        /// </summary>
        private void StartFirstModule()
        {
            // Tokens are allocated before any module start is dispatched.
            loadingService.AllocateTokens(140);
            dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "Tutorial"});
            dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "QA_UI"});

            if (env.isAdventureTest)
            {
                // The avatars the adventure dresses its actors with, which the skipped first-time
                // menu would have preloaded; its lexicon setup waits for the sheets.
                AvatarData.Instance.downloadService = downloadService as DownloadService;
                AvatarData.Instance.Preload();
                // The listener is added before LoadSheet, so a READY raised while the sheet loads
                // is still heard.
                objectivesModel.dispatcher.AddListener(ObjectivesEvent.READY, StartAdventureTest);
                objectivesModel.LoadSheet();
            }
            else
            {
                dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "FirstTimeMenu"});
            }

            if (env.RunAutoBot)
            {
                dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "Autobot"});
            }
        }

        /// <summary>
        /// Once the sheets are in: the first-time menu's setup_lexicon (FTMSetupCommand), which the
        /// Manager's lexicon menu reads, then the harness's modules.
        /// </summary>
        private void StartAdventureTest()
        {
            // Unhooked first, so a repeated READY starts the harness only once.
            objectivesModel.dispatcher.RemoveListener(ObjectivesEvent.READY, StartAdventureTest);
            // Lexicon setup runs before Manager and Adventure are started.
            ShellExecuter.Instance.Execute("setup_lexicon");
            dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "Manager"});
            dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "Adventure"});
        }
    }
}
