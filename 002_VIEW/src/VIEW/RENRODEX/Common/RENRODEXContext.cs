/*
 * Sets up an abstract StrangeIoC MVCS context that registers the app's shared models and services,
 * binds string-keyed commands and maps one mediator. mapBindings checks each injection key for an
 * existing binding before binding it, so a binding that is already present is kept rather than
 * replaced. Most services are singletons marked CrossContext so other contexts can share them. A
 * few are singletons local to this context, and IJobs is a plain binding. Commands are then bound
 * to string events, and the remote logging setup command is bound with Once.
 */
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common

{
    /// <summary>
    /// Abstract, so a concrete context must derive from it; the derived context inherits this whole
    /// binding set through mapBindings.
    /// </summary>
    public abstract class RENRODEXContext : MVCSContext
    {
        /// <summary>
        /// Passes the root view to MVCSContext with the framework's default startup flags, so
        /// mapping and launch proceed automatically.
        /// </summary>
        public RENRODEXContext(MonoBehaviour view) : base(view)
        {

        }

        /// <summary>
        /// Lets a derived context pass startup flags, such as ContextStartupFlags.MANUAL_LAUNCH, to
        /// delay or split the framework's mapping and launch steps.
        /// </summary>
        public RENRODEXContext(MonoBehaviour view, strange.extensions.context.api.ContextStartupFlags flags) : base(view, flags)
        {

        }


        /// <summary>
        /// The framework calls this while the context starts up; a derived context that overrides
        /// it has to call base.mapBindings() or none of these bindings exist.
        /// </summary>
        protected override void mapBindings()
        {
            // Each block follows the same pattern: bind only when GetBinding returns null, so an
            // existing binding and its singleton survive and a repeated Bind never overwrites it.
            if (injectionBinder.GetBinding<IVCTModel>() == null)
            {
                //Binding Model   
                injectionBinder.Bind<IVCTModel>().To<RENRODEXModel>().ToSingleton().CrossContext();
            }

            if (injectionBinder.GetBinding<IVCTLog>() == null)
            {
                //Binding Log
                injectionBinder.Bind<IVCTLog>().To<RENRODEXLog>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IDownloadService>() == null)
            {
                //Binding downloadservice
                injectionBinder.Bind<IDownloadService>().To<DownloadService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<ITimingService>() == null)
            {
                //Binding TimingService
                injectionBinder.Bind<ITimingService>().To<TimingService>().ToSingleton().CrossContext();
            }
            // The whole analytics group is guarded only by the GOOGLE-named binding; if that one
            // already exists, none of the other five named bindings are made here either.
            if (injectionBinder.GetBinding<IAnalyticsService>(AnalyticsServiceType.GOOGLE) == null)
            {
                //Binding analytics
                injectionBinder.Bind<IAnalyticsService>().To<GoogleAnalyticsV3Service>().ToName(AnalyticsServiceType.GOOGLE).ToSingleton().CrossContext();
                // Chaining two Bind calls gives one binding with two keys, ILyksService and
                // IAnalyticsService, both under the LYKS name, so either key resolves to the same
                // LyksAnalyticsService singleton.
                injectionBinder.Bind<ILyksService>().Bind<IAnalyticsService>().To<LyksAnalyticsService>().ToName(AnalyticsServiceType.LYKS).ToSingleton().CrossContext();
                injectionBinder.Bind<IAnalyticsService>().To<AmazonAnalyticsService>().ToName(AnalyticsServiceType.AMAZON).ToSingleton().CrossContext();
                injectionBinder.Bind<IAnalyticsService>().To<UnityAnalyticsService>().ToName(AnalyticsServiceType.UNITY).ToSingleton().CrossContext();
                injectionBinder.Bind<IAnalyticsService>().To<FirebaseAnalyticsService>().ToName(AnalyticsServiceType.FIREBASE).ToSingleton().CrossContext();
                // Each analytics binding is told apart only by its AnalyticsServiceType name, so
                // an injection point must name the type it wants to receive that implementation.
                injectionBinder.Bind<IAnalyticsService>().To<AllAnalyticsServices>().ToName(AnalyticsServiceType.ALL).ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IErrorHandlingService>() == null)
            {
                //Binding ErrorHandling
                injectionBinder.Bind<IErrorHandlingService>().To<ErrorHandlingService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IConsoleService>() == null)
            {
                //Binding Console
                injectionBinder.Bind<IConsoleService>().To<ConsoleService>().ToSingleton().CrossContext();
            }
            // Bound without CrossContext, so this singleton belongs to the context that creates it
            // and is not offered to other contexts.
            if (injectionBinder.GetBinding<IConsoleRegisterService>() == null)
            {
                //Binding Console Register
                injectionBinder.Bind<IConsoleRegisterService>().To<ConsoleRegisterService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IModuleManagerService>() == null)
            {
                //Binding ModuleManager
                injectionBinder.Bind<IModuleManagerService>().To<ModuleManagerService>().ToSingleton().CrossContext();
            }
            // Also local to this context: each context that has no visible binding makes its own
            // BarrierService singleton.
            if (injectionBinder.GetBinding<IBarrierService>() == null)
            {
                //Binding BarrierService
                injectionBinder.Bind<IBarrierService>().To<BarrierService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IWatchdogService>() == null)
            {
                //Binding WatchdogService
                injectionBinder.Bind<IWatchdogService>().To<WatchdogService>().ToSingleton().CrossContext();
            }
            // A concrete type bound to itself, so consumers inject EnvModel directly instead of
            // through an interface.
            if (injectionBinder.GetBinding<EnvModel>() == null)
            {
                //Binding EnvModel
                injectionBinder.Bind<EnvModel>().To<EnvModel>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IVersionService>() == null)
            {
                //Binding versionService
                injectionBinder.Bind<IVersionService>().To<VersionService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IAudioDownloadService>() == null)
            {
                //Binding audioDownloadService
                injectionBinder.Bind<IAudioDownloadService>().To<AudioDownloadService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IPatchesService>() == null)
            {
                //Binding patches
                injectionBinder.Bind<IPatchesService>().To<PatchesService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IJSONBlobPatchesDownloadService>() == null)
            {
                //Binding JSON Blob patches download
                injectionBinder.Bind<IJSONBlobPatchesDownloadService>().To<JSONBlobPatchesDownloadService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<ISpreadsheetDownloadService>() == null)
            {
                //Binding spreadsheet download
                injectionBinder.Bind<ISpreadsheetDownloadService>().To<SpreadsheetDownloadService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<ILoadingService>() == null)
            {
                //Binding LoadingService
                injectionBinder.Bind<ILoadingService>().To<LoadingService>().ToSingleton().CrossContext();
            }
            // The popup factory and popup manager are both bound without CrossContext, so each
            // context keeps its own pair.
            if (injectionBinder.GetBinding<IPopupFactoryService>() == null)
            {
                //Binding PopupFactory
                injectionBinder.Bind<IPopupFactoryService>().To<PopupFactoryService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IPopupManagerService>() == null)
            {
                //Binding PopupManager
                injectionBinder.Bind<IPopupManagerService>().To<PopupManagerService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IManifestService>() == null)
            {
                //Binding manifest
                injectionBinder.Bind<IManifestService>().To<ManifestService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IEventTimerService>() == null)
            {
                //Binding EventTimerService
                injectionBinder.Bind<IEventTimerService>().To<EventTimerService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<ITexturePoolService>() == null)
            {
                //Binding TexturePoolService
                injectionBinder.Bind<ITexturePoolService>().To<TexturePoolService>().ToSingleton().CrossContext();
            }
            // Render settings stay local to the context, like the console register, barrier and
            // popup services.
            if (injectionBinder.GetBinding<IRenderSettingsService>() == null)
            {
                //Binding RenderSettingsService
                injectionBinder.Bind<IRenderSettingsService>().To<RenderSettingsService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IMenuService>() == null)
            {
                //Binding MenuService
                injectionBinder.Bind<IMenuService>().To<MenuService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<ICacheHelperService>() == null)
            {
                //Binding CacheHelperService
                injectionBinder.Bind<ICacheHelperService>().To<CacheHelperService>().ToSingleton().CrossContext();
            }
            if (injectionBinder.GetBinding<IVariationService>() == null)
            {
                //Binding VariationService
                injectionBinder.Bind<IVariationService>().To<VariationService>().ToSingleton().CrossContext();
            }

            // Unlike its neighbours, this block has no comment line, but it follows the same
            // cross-context singleton pattern.
            if (injectionBinder.GetBinding<IQAModel>() == null)
            {
                injectionBinder.Bind<IQAModel>().To<QAModel>().ToSingleton().CrossContext();
            }

            if (injectionBinder.GetBinding<IReferralService>() == null)
            {
                //Binding ReferralService
                injectionBinder.Bind<IReferralService>().To<ReferralService>().ToSingleton().CrossContext();
            }

            // Without ToSingleton, each injection of IJobs receives a new Jobs instance, and
            // without CrossContext other contexts cannot resolve it from here.
            if (injectionBinder.GetBinding<IJobs>() == null)
            {
                //Binding job service
                injectionBinder.Bind<IJobs>().To<Jobs>();
            }

            if (injectionBinder.GetBinding<INotificationService>() == null)
            {
                //Binding Notification service
                injectionBinder.Bind<INotificationService>().To<NotificationService>().ToSingleton().CrossContext();
            }

            if (injectionBinder.GetBinding<ISystemEventService>() == null)
            {
                //Binding SystemEventService
                injectionBinder.Bind<ISystemEventService>().To<SystemEventService>().ToSingleton().CrossContext();
            }

            // ShellService is bound as its own concrete type, so it is injected as ShellService
            // rather than through an interface.
            if (injectionBinder.GetBinding<ShellService>() == null)
            {
                // Binding ShellService
                injectionBinder.Bind<ShellService>().To<ShellService>().ToSingleton().CrossContext();
            }

            //commands
            commandBinder.Bind("COMMAND_SETUP_ANALYTICS").To<SetupAnalyticsCommand>();
            // Commands are bound without a GetBinding check. Each fires when its exact string key
            // is dispatched, so these keys must match the dispatching code character for
            // character.
            commandBinder.Bind("COMMAND_ANALYTICS").To<AnalyticsCommand>();
            commandBinder.Bind("COMMAND_LOG_FATAL").To<LogFatalCommand>();
            commandBinder.Bind("COMMAND_GATHER_GAMEOBJECTS").To<GatherWorldObjectsCommand>();
            // This key has no COMMAND_ prefix; dispatching MODULE_COMPLETE runs
            // RemoveModuleCommand.
            commandBinder.Bind("MODULE_COMPLETE").To<RemoveModuleCommand>();
            // Dispatching COMMAND_FOCUS_MODULE runs FocusModuleCommand.
            commandBinder.Bind("COMMAND_FOCUS_MODULE").To <FocusModuleCommand>();
            // The show and hide loading screen commands are separate keys, so each show needs its
            // own matching hide dispatch.
            commandBinder.Bind("COMMAND_SHOW_LOADING_SCREEN").To<ShowLoadingScreenCommand>();
            commandBinder.Bind("COMMAND_HIDE_LOADING_SCREEN").To<HideLoadingScreenCommand>();
            // Dispatching COMMAND_START_MODULE runs StartModuleCommand.
            commandBinder.Bind("COMMAND_START_MODULE").To<StartModuleCommand>();
            // Once() removes this binding after its first execution, so remote logging setup runs
            // a single time, and later dispatches of the key run nothing.
            commandBinder.Bind("COMMAND_SETUP_REMOTE_LOGGING").To<RemoteLogSetup>().Once();

            //mediators
            mediationBinder.Bind<MenuView>().To<MenuMediator>();
        }
    }
}
