/*
 * Sets up the adventure scene's dependency injection on top of the shared JugContext bindings.
 * Models and services are bound as singletons, view types are paired with the mediators created
 * for them, and event names are mapped to the commands that run when those events are dispatched.
 * The quest, manager config and QA UI models are bound cross-context only when no binding exists
 * yet, so an instance set up elsewhere is reused instead of replaced. Several events share one
 * command, and ContextEvent.START runs AdvStartCommand to begin the flow.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.QAUI;
using VIEW.RENRODEX.Jug.Rhythm;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdvContext : VIEW.RENRODEX.Jug.Common.JugContext
    {
        public AdvContext(MonoBehaviour view) : base(view) { }

        public AdvContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags) { }

        protected override void mapBindings()
        {
            // Runs the shared bindings first, so everything below adds to them and the GetBinding
            // checks can already see what the base registered.
            base.mapBindings();

            // manager

            injectionBinder.Bind<IManagerModel>().To<ManagerModel>().ToSingleton();

            // service

            injectionBinder.Bind<IAdvModel>().To<AdvModel>().ToSingleton();
            // ToSingleton makes each interface resolve to one instance in this binder, so every
            // command and mediator injected with, say, IAdvModel reads and writes the same model
            // state.
            injectionBinder.Bind<IEngageModel>().To<EngageModel>().ToSingleton();
            injectionBinder.Bind<ISkyboxService>().To<SkyboxService>().ToSingleton();
            injectionBinder.Bind<IAdvEEActions>().To<AdvEEActions>().ToSingleton();
            injectionBinder.Bind<IAdvAnalyticsService>().To<AdvAnalyticsService>().ToSingleton();
            injectionBinder.Bind<IVocabLabelModel>().To<VocabLabelModel>().ToSingleton();

            // Binding only when GetBinding finds nothing keeps a single quest model. CrossContext
            // exposes that instance to other contexts instead of letting each one hold its own
            // copy.
            if (injectionBinder.GetBinding<IQuestModel>() == null)
            {
                injectionBinder.Bind<IQuestModel>().To<QuestModel>().ToSingleton().CrossContext();
            }

            if (injectionBinder.GetBinding<IManagerConfigModel>() == null)
            {
                injectionBinder.Bind<IManagerConfigModel>().To<ManagerConfigModel>().ToSingleton().CrossContext();
            }

            if (injectionBinder.GetBinding<IQAUIInterfaceModel>() == null)
            {
                injectionBinder.Bind<IQAUIInterfaceModel>().To<QAUIInterfaceModel>().ToSingleton().CrossContext();
            }

            // Bound to its own concrete type, so consumers inject AdvVoiceAnalytics directly
            // rather than through an interface.
            injectionBinder.Bind<AdvVoiceAnalytics>().To<AdvVoiceAnalytics>().ToSingleton();

            // mediators

            mediationBinder.Bind<ActorView>().To<ActorMediator>();
            // Each pair tells the mediation binder which mediator to create and inject when a view
            // of that type registers with this context. A view type missing from this list gets no
            // mediator.
            mediationBinder.Bind<ConversationUIView>().To<ConversationUIMediator>();
            mediationBinder.Bind<SpeedAccuracyModView>().To<SpeedAccuracyModMediator>();
            mediationBinder.Bind<CamView>().To<CamMediator>();
            mediationBinder.Bind<CageView>().To<CageMediator>();
            mediationBinder.Bind<RulesCheckView>().To<RulesCheckMediator>();
            mediationBinder.Bind<SkyboxView>().To<SkyboxMediator>();
            mediationBinder.Bind<VocabManagerView>().To<VocabManagerMediator>();
            mediationBinder.Bind<VocabLabelView>().To<VocabLabelMediator>();
            mediationBinder.Bind<KeyboardInputView>().To<KeyboardInputMediator>();
            mediationBinder.Bind<TeleportView>().To<TeleportMediator>();
            mediationBinder.Bind<FadeView>().To<FadeMediator>();
            mediationBinder.Bind<ViewboardView>().To<ViewboardMediator>();
            mediationBinder.Bind<AmbientAudioView>().To<AmbientAudioMediator>();
            mediationBinder.Bind<ActorAnimationView>().To<ActorAnimationMediator>();
            mediationBinder.Bind<VocabToggleView>().To<VocabToggleMediator>();
            mediationBinder.Bind<ScriptItemView>().To<ScriptItemMediator>();
            mediationBinder.Bind<DisengageView>().To<DisengageMediator>();
            mediationBinder.Bind<GoalIndicatorView>().To<GoalIndicatorMediator>();
            mediationBinder.Bind<SubtitleView>().To<SubtitleMediator>();
            mediationBinder.Bind<ResultPopupView>().To<ResultPopupMediator>();
            mediationBinder.Bind<RhythmResultsWindowView>().To<RhythmResultsWindowMediator>();
            mediationBinder.Bind<LevelLoadChainView>().To<LevelLoadChainMediator>();
            mediationBinder.Bind<VoiceClipView>().To<VoiceClipMediator>();
            mediationBinder.Bind<AdventureRewardPopupView>().To<AdventureRewardPopupMediator>();
            mediationBinder.Bind<WordMeterWordListView>().To<WordMeterWordListMediator>();
            mediationBinder.Bind<WordCounterView>().To<WordCounterMediator>();

            // commands

            commandBinder.Bind("COMMAND_LOAD_SPREADSHEET").To<SpreadsheetCommand>();
            // Each string below is an event name. Dispatching it on the context dispatcher builds
            // and runs the bound command with the event as evt, so the strings must match the
            // dispatch sites exactly, such as COMMAND_ADD_MESSAGE_TO_HISTORY for
            // AddHistoryCommand.
            commandBinder.Bind("COMMAND_SETUP_ADVENTURE_TEST").To<SetupAdventureTestCommand>();
            commandBinder.Bind("COMMAND_PROCESS_ACTIVITY_DATA").To<AdventureProcessDataCommand>();
            commandBinder.Bind("COMMAND_ENGAGE_GOAL").To<EngageCommand>();
            commandBinder.Bind("COMMAND_DISENGAGE_GOAL").To<DisengageCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_OBJECTS").To<PrecacheObjectsCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_AUDIO").To<PrecacheAudioCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_FACE_ANIMS").To<PrecacheFaceAnimationsCommand>();
            commandBinder.Bind("COMMAND_SET_AMBIENT_AUDIO_LOADING_LEVELS").To<SetAmbientAudioLoadingLevelsCommand>();
            commandBinder.Bind("COMMAND_PLAY_AUDIO").To<PlayAudioCommand>();
            commandBinder.Bind("COMMAND_PLAY_FACE_ANIM").To<PlayFaceAnimationCommand>();
            commandBinder.Bind("COMMAND_CLEAR_AUDIO").To<ClearAudioCommand>();
            commandBinder.Bind("COMMAND_RESET_FACE_ANIM").To<ResetFaceAnimationCommand>();
            commandBinder.Bind("NAVIGATION_COMPLETE").To<NavigationCompleteCommand>();
            commandBinder.Bind("ACTOR_ENTERED_GOAL").To<GoalEnteredCommand>();
            // AdvEEActions dispatches COMMAND_CHANGE_SCRIPT_ELEMENT and then
            // COMMAND_RUN_SCRIPT_ELEMENT, so the pointer moves before the element at its new
            // position is run.
            commandBinder.Bind("COMMAND_CHANGE_SCRIPT_ELEMENT").To<ChangeScriptElementCommand>();
            commandBinder.Bind("COMMAND_RUN_SCRIPT_ELEMENT").To<RunScriptElementCommand>();
            commandBinder.Bind("COMMAND_ADD_MESSAGE_TO_HISTORY").To<AddHistoryCommand>();
            commandBinder.Bind("COMMAND_SET_SUBTITLE").To<SubtitleCommand>();
            commandBinder.Bind("COMMAND_SET_SUBTITLE_VOICE").To<SubtitleVoiceCommand>();
            commandBinder.Bind("COMMAND_FACE_CAM_POSITION").To<SetFaceCamPositionCommand>();
            commandBinder.Bind("COMMAND_TELEPORT").To<TeleportCommand>();
            commandBinder.Bind("COMMAND_SHOW_LABEL").To<LabelShowCommand>();
            commandBinder.Bind("COMMAND_HIDE_LABEL").To<LabelHideCommand>();
            commandBinder.Bind("COMMAND_TOGGLE_LABEL").To<LabelToggleCommand>();
            commandBinder.Bind("COMMAND_TOGGLE_ALL_LABELS").To<LabelToggleAllCommand>();
            commandBinder.Bind("COMMAND_LOAD").To<LoadCommand>();
            commandBinder.Bind("COMMAND_FINISH_GOAL_CHEAT").To<FinishGoalCheatCommand>();
            commandBinder.Bind("COMMAND_CLOSE_POPUP").To<ClosePopupCommand>();
            commandBinder.Bind("COMMAND_LAUNCH_RHYTHM").To<LaunchRhythmCommand>();
            commandBinder.Bind("COMMAND_LAUNCH_RHYTHM_CMD_LINE").To<CmdLaunchRhythmCommand>();
            // The same RunScriptElementCommand also answers MODEL_GOAL_CHANGED, so a goal change
            // runs the current script element without a separate run event.
            commandBinder.Bind("MODEL_GOAL_CHANGED").To<RunScriptElementCommand>();
            commandBinder.Bind("MODEL_CHECK_RULES_SUCCESS").To<SetupWorldCommand>();
            commandBinder.Bind("MODEL_DATA_SHEET_CHANGED").To<ChooseLoadingPathCommand>();
            // Both commands are bound to this one event, listed with AdvStartQuestUICommand before
            // QueueLoadItemsCommand.
            commandBinder.Bind("COMMAND_LOAD_FULL_ADVENTURE").To<AdvStartQuestUICommand>().To<QueueLoadItemsCommand>();
            commandBinder.Bind("COMMAND_START_WITH_RHYTHM").To<StartWithRhythmCommand>();
            commandBinder.Bind("COMMAND_LOAD_NEXT").To<ProcessLoadQueueCommand>();
            commandBinder.Bind("COMMAND_LOAD_LEVEL_BUNDLE").To<LoadAssetBundleCommand>();
            commandBinder.Bind("COMMAND_LOAD_AVATARS").To<LoadAvatarsCommand>();
            commandBinder.Bind("COMMAND_LOAD_AUDIO").To<LoadAudioCacheCommand>();
            commandBinder.Bind("COMMAND_LOAD_LOCAL_AVATAR_BUNDLE").To<LoadLocalAvatarBundleCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_LEVEL_ART").To<PrecacheLevelArtCommand>();
            // MODEL_ALL_GOALS_COMPLETED is also the string AdvCommands keeps as advrewardpopup.
            // Here it shows the end-of-adventure UI.
            commandBinder.Bind("MODEL_ALL_GOALS_COMPLETED").To<ShowEndAdventureUI>();
            commandBinder.Bind("MODEL_SCRIPT_ELEMENT_COMPLETE").To<ScriptElementCompleteCommand>();

            // Menu exit, quit and restart all map to QuitCommand, so those three events share one
            // behaviour.
            commandBinder.Bind("MODULE_MENU_EXIT").To<QuitCommand>();
            commandBinder.Bind("COMMAND_QUIT").To<QuitCommand>();
            commandBinder.Bind("RESTART").To<QuitCommand>();
            commandBinder.Bind("DIE").To<DieCommand>();

            // The test, skip and show-goal-id event strings here match string fields held in
            // AdvCommands, so renaming one means changing both places.
            commandBinder.Bind("COMMAND_TEST_START_GOAL").To<TestStartGoalCommand>();
            commandBinder.Bind("COMMAND_TEST_LOG_FATAL").To<TestLogFatalCommand>();
            commandBinder.Bind("COMMAND_START_GOAL").To<GoalStartCommand>();
            commandBinder.Bind("COMMAND_SKIP_CURRENT_GOAL").To<SkipCurrentGoalCommand>();
            commandBinder.Bind("COMMAND_SKIP_CURRENT_SCRIPT_ELEMENT").To<SkipCurrentScriptElementCommand>();
            commandBinder.Bind("COMMAND_SHOW_GOAL_ID").To<ShowGoalId>();
            // These four events use bare names without a COMMAND_ prefix, and dispatchers must use
            // them exactly as written.
            commandBinder.Bind("FOLLOW").To<FollowCommand>();
            commandBinder.Bind("UNFOLLOW").To<UnfollowCommand>();
            commandBinder.Bind("NAVIGATE").To<NavigateCommand>();
            commandBinder.Bind("MOVE_TO").To<MoveToCommand>();

            commandBinder.Bind("COMMAND_POPULATE_QUESTS").To<PopulateQuestsCommand>();
            commandBinder.Bind("QUEST_START_STEP_ACTIVITY").To<GoToActivityFromQuestCommand>();

            // Once() drops this binding after it fires, so AdvStartCommand runs a single time for
            // this context even if START is dispatched again.
            commandBinder.Bind(ContextEvent.START).To<AdvStartCommand>().Once();

        }
    }
}
