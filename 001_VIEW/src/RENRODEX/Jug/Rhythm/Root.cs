/*
 * Builds the rhythm game's StrangeIoC context: RhythmRoot creates it in Awake with manual launch
 * and starts it in Start, and RhythmContext maps the models, view-to-mediator pairs and
 * event-to-command pairs the mode uses. Views such as AllCorrectEffectsView receive the singleton
 * models bound here by injection, and the named events dispatched on the shared dispatcher run the
 * bound commands.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.pool.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmRoot : ContextView
    {
        /// <summary>
        /// MANUAL_LAUNCH keeps the context from launching on construction, so the bindings exist
        /// before anything runs.
        /// </summary>
        void Awake()
        {
            context = new RhythmContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        /// <summary>
        /// Launching in Start rather than Awake lets the other scene objects finish their own Awake
        /// first, and it is the launch that fires ContextEvent.START.
        /// </summary>
        void Start()
        {
            context.Launch();
        }
    }

    /// <summary>
    /// Both constructors only forward to JugContext; the view passed in becomes the context's root.
    /// </summary>
    public class RhythmContext : JugContext
    {
        public RhythmContext (MonoBehaviour view):base(view)
        {
            
        }
        public RhythmContext(MonoBehaviour view, ContextStartupFlags flags):base(view, flags)
        {
            
        }

        protected override void mapBindings()
        {
            // The JugContext mappings run first, then the rhythm models are bound as singletons,
            // so every view, mediator and command in this context shares one instance of each
            // model, such as the same IRhythmModel clock read by AllCorrectEffectsView and
            // StreamModel.
            base.mapBindings();

            //map all models here
            injectionBinder.Bind<IRhythmModel>().To<RhythmModel>().ToSingleton();
            injectionBinder.Bind<ISequenceModel>().To<SequenceModel>().ToSingleton();
            injectionBinder.Bind<IScoreModel>().To<ScoreModel>().ToSingleton();
            injectionBinder.Bind<IVocab3DObjectService>().To<Vocab3DObjectService>().ToSingleton();
            injectionBinder.Bind<IStreamModel>().To<StreamModel>().ToSingleton();
            injectionBinder.Bind<IPowerupModel>().To<PowerupModel>().ToSingleton();
            injectionBinder.Bind<IVocabAudioModel>().To<VocabAudioModel>().ToSingleton();

            //Map mediators here
			mediationBinder.Bind<StreamView>().To<StreamMediator>();
			// Each view class placed in the scene gets its mediator created and injected when the
			// view registers with this context.
			mediationBinder.Bind<MusicView>().To<MusicMediator>();
			mediationBinder.Bind<ScoreView>().To<ScoreMediator>();
			mediationBinder.Bind<ReticleView>().To<ReticleMediator>();
            mediationBinder.Bind<TargetDisplayView>().To<TargetDisplayMediator>();
            mediationBinder.Bind<TargetIDView>().To<TargetIDMediator>();
            mediationBinder.Bind<SkipView>().To<SkipMediator>();
            mediationBinder.Bind<VoiceView>().To<VoiceMediator>();
            mediationBinder.Bind<CountDownView>().To<CountDownMediator>();
            mediationBinder.Bind<StrikeView>().To<StrikeMediator>();
            mediationBinder.Bind<MultiplierView>().To<MultiplierMediator>();
            mediationBinder.Bind<HealthView>().To<HealthMediator>();
            mediationBinder.Bind<ButtonEffectsView>().To<ButtonEffectsMediator>();
            mediationBinder.Bind<ParticleView>().To<ParticleMediator>();
            mediationBinder.Bind<BackgroundEffectsView>().To<BackgroundEffectsMediator>();
            mediationBinder.Bind<ButtonView>().To<ButtonMediator>();
            mediationBinder.Bind<RhythmResultsWindowView>().To<RhythmResultsWindowMediator>();
            mediationBinder.Bind<TempoView>().To<TempoMediator>();
            mediationBinder.Bind<StreamRegisterView>().To<StreamRegisterMediator>();
            mediationBinder.Bind<UITempoView>().To<UITempoMediator>();
            mediationBinder.Bind<PowerupView>().To<PowerupMediator>();
            mediationBinder.Bind<ImmortalView>().To<ImmortalMediator>();
            mediationBinder.Bind<AllCorrectEffectsView>().To<AllCorrectEffectsMediator>();
            mediationBinder.Bind<RhythmTutorialView>().To<RhythmTutorialMediator>();
            mediationBinder.Bind<DevToolsView>().To<DevToolsMediator>();
            mediationBinder.Bind<IntroRhythmView>().To<IntroRhythmMediator>();

            //Map commands here
            commandBinder.Bind("COMMAND_QUIT").To<RhythmQuitCommand>();
            // Strings are event names; dispatching one on the context dispatcher runs a new
            // instance of the bound command.
            commandBinder.Bind("COMMAND_DOWNLOAD_MUSIC").To<DownloadMusicCommand>();
			commandBinder.Bind("COMMAND_DOWNLOAD_BEATS").To<DownloadBeatsCommand>();
			commandBinder.Bind("VIEW_BUTTON_PRESSED").To<SubmitResponseCommand>();
            // COMMAND_CREATE_SEQUENCE and COMMAND_SETUP_SEQUENCE both run SetupSequenceCommand, so
            // either event name has the same effect.
            commandBinder.Bind("COMMAND_CREATE_SEQUENCE").To<SetupSequenceCommand>();
            commandBinder.Bind("COMMAND_SETUP_SEQUENCE").To<SetupSequenceCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_VOICE").To<PrecacheVoiceCommand>();
			commandBinder.Bind("COMMAND_START_MUSIC").To<StartMusicCommand>();
            commandBinder.Bind("VIEW_WORD_SKIPPED").To<SkippedCommand>();
            commandBinder.Bind("COMMAND_CORRECT").To<CorrectCommand>();
            commandBinder.Bind("COMMAND_WRONG").To<WrongCommand>();
            commandBinder.Bind("COMMAND_MISS").To<MissedCommand>();
            commandBinder.Bind("COMMAND_DAMAGE").To<DamageCommand>();
            commandBinder.Bind("COMMAND_LOSE").To<LoseCommand>();
            commandBinder.Bind("COMMAND_CALCULATE_STATS").To<RhythmStatsCommand>();
            commandBinder.Bind("COMMAND_PROCESS_HERO_DATA").To<RhythmProcessDataCommand>();
            commandBinder.Bind("COMMAND_PRECACHE_OBJECTS").To<Download3DObjectsCommand>();
            commandBinder.Bind("COMMAND_UNLOAD_MUSIC").To<UnloadMusicCommand>();
            commandBinder.Bind("COMMAND_LOADED").To<RhythmLoadedCommand>();
            commandBinder.Bind("COMMAND_CHANGE_TARGET").To<ChangeTargetCommand>();
			commandBinder.Bind("VIEW_MUSIC_FINISHED").To<RhythmEndCommand>();
            commandBinder.Bind ("MODULE_MENU_EXIT").To<RhythmMenuExitCommand> ();
            // RESTART runs the same RhythmQuitCommand as COMMAND_QUIT.
            commandBinder.Bind ("RESTART").To<RhythmQuitCommand>();
            commandBinder.Bind ("COMMAND_SETUP_GAME").To<GameSetupCommand>();
            commandBinder.Bind ("COMMAND_GOD_MODE").To<GodModeCommand>();
            commandBinder.Bind ("COMMAND_PAUSE").To<PauseCommand>();
            commandBinder.Bind ("COMMAND_RESUME").To<ResumeCommand>();
            // POWERUP_ALL_CORRECT and POWERUP_IMMORTAL run their own commands, separate from
            // COMMAND_POWERUP.
            commandBinder.Bind ("POWERUP_ALL_CORRECT").To<AllCorrectPowerupCommand>();
            commandBinder.Bind ("POWERUP_IMMORTAL").To<ImmortalPowerupCommand>();
            commandBinder.Bind ("COMMAND_POWERUP").To<UserPowerupCommand>();
            // Once removes this binding after its first run, so RhythmStartCommand runs a single
            // time at launch even if START is dispatched again.
            commandBinder.Bind(ContextEvent.START).To<RhythmStartCommand>().Once ();
        }
    }
}
