/*
 * Sets up the loader scene's dependency wiring for the StrangeIoC framework. It adds to the shared
 * Jug context's bindings one loader model, a set of view-to-mediator pairs, and string or event
 * keys mapped to commands. StrangeIoC calls mapBindings while the context starts. After that,
 * mediators are attached as bound views appear, and commands run whenever their key is dispatched.
 */
using UnityEngine;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class LoaderContext : Jug.Common.JugContext
    {
        public LoaderContext(MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// Passes the startup flags through to the base so a caller can control how StrangeIoC
        /// launches the context.
        /// </summary>
        public LoaderContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void mapBindings()
        {
            // Runs the base first so the shared Jug bindings exist before the loader-specific ones
            // are added on top.
            base.mapBindings();

            // ToSingleton makes every injection of ILoaderModel receive the same LoaderModel
            // instance, so mediators and commands share one loader state.
            injectionBinder.Bind<ILoaderModel>().To<LoaderModel>().ToSingleton();

            // Each pair tells StrangeIoC which mediator to create and attach when an instance of
            // that view registers with this context.
            mediationBinder.Bind<LogWindowView>().To<LogWindowMediator>();
            mediationBinder.Bind<ConsoleView>().To<ConsoleMediator>();
            mediationBinder.Bind<StatsWindowView>().To<StatsWindowMediator>();
            mediationBinder.Bind<LoadingView>().To<LoadingMediator>();
            mediationBinder.Bind<Adv.KeyboardInputView>().To<Adv.KeyboardInputMediator>();
            mediationBinder.Bind<VersionView>().To<VersionMediator>();
            mediationBinder.Bind<ConnectionErrorView>().To<ConnectionErrorMediator>();
            mediationBinder.Bind<ResumeView>().To<ResumeMediator>();
            mediationBinder.Bind<MusicView>().To<MusicMediator>();

			// Commands bound to plain strings run only when a dispatcher sends exactly the same
			// string.
			commandBinder.Bind("COMMAND_TOGGLE_LOG_WINDOW").To<ToggleLogWindowCommand>();
			commandBinder.Bind("COMMAND_TOGGLE_CONSOLE").To<ConsoleToggleCommand>();
			commandBinder.Bind("COMMAND_TOGGLE_STATS").To<StatsToggleCommand>();
			commandBinder.Bind("COMMAND_DEV_ANALYTICS").To<DevConsoleAnalyticsCommand>();
            commandBinder.Bind("COMMAND_RUNJS").To<RunJSCommand>();
            // This command's key is a LoaderEvent value rather than a string literal.
            commandBinder.Bind(LoaderEvent.COMMAND_SET_FPS).To<SetFPSCommand>();
			commandBinder.Bind("COMMAND_DOWNLOAD_RELATIVE_PATHED_ASSET"). To<TestDownloadRelativeAssetCommand>();
            commandBinder.Bind("COMMAND_DOWNLOAD_AUDIO_ASSET"). To<TestDownloadAudioCommand>();
			commandBinder.Bind("COMMAND_DOWNLOAD_RELATIVE_CACHED_ASSET"). To<TestDownloadRelativeCachedCommand>();
			commandBinder.Bind("COMMAND_DOWNLOAD_RELATIVE_SHEET"). To<TestDownloadRelativeSheetCommand>();
			commandBinder.Bind("COMMAND_DOWNLOAD_JSON_PATCH_SET"). To<TestPatchesCommand>();
			commandBinder.Bind("COMMAND_DUMP_TIMER").To<VIEW.RENRODEX.Common.TimerDumpCommand>();
			commandBinder.Bind("COMMAND_CLEAR_CACHE").To<TestCacheClearCommand>();
			commandBinder.Bind("COMMAND_CACHE_SIZE"). To<TestCacheSizeCommand>();
            commandBinder.Bind("COMMAND_LINE_START_MODULE").To<CmdLineStartModuleCommand>();
            commandBinder.Bind("COMMAND_CLEANUP_LEVEL_RESOURCES").To<VIEW.RENRODEX.Common.CleanupLevelResourcesCommand>();
            commandBinder.Bind("COMMAND_RESET_SAVE").To<VIEW.RENRODEX.Common.ResetSavedDataCommand>();
			commandBinder.Bind("COMMAND_TEST_EVENT_TIMER").To<TestEventTimerCommand>();
            commandBinder.Bind("COMMAND_CONFIRM_SUGGEST_UPDATE").To<ConfirmSuggestUpdateCommand>();
            commandBinder.Bind("COMMAND_UNLOCK_ALL").To<Jug.Common.UnlockAllCommand>();
            commandBinder.Bind("COMMAND_GET_SAVE").To<Jug.Common.GetSaveStateCommand>();
            commandBinder.Bind("COMMAND_SET_SAVE").To<Jug.Common.SetSaveStateCommand>();
            commandBinder.Bind("COMMAND_RESUME").To<ResumeCommand>();
            commandBinder.Bind("COMMAND_PAUSE").To<PauseCommand>();
            commandBinder.Bind("COMMAND_VARIATION_SANITY").To<VIEW.RENRODEX.Common.VariationSanityCommand>();
            commandBinder.Bind("COMMAND_REPORT_LONG_LOAD").To<ReportLongLoadCommand>();
            commandBinder.Bind("COMMAND_SHOW_RETRY_POPUP").To<VIEW.RENRODEX.Common.ShowRetryPopupCommand>();
            commandBinder.Bind("COMMAND_OPEN_UPDATE_PAGE").To<UpdateAppCommand>();
            // Once() removes the binding after its first dispatch, so the version check runs at
            // most once for this context.
            commandBinder.Bind("COMMAND_CHECK_LATEST_PLAYER_VERSION").To<VIEW.RENRODEX.Common.LatestVersionCheckCommand>().Once();
			// StrangeIoC dispatches ContextEvent.START after launch, and Once() keeps the loader
			// start command from running a second time.
			commandBinder.Bind(ContextEvent.START).To<LoaderStartCommand>().Once();
        }
    }
}
