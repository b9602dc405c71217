using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Pronunciation;
using VIEW.RENRODEX.Tutorial;

namespace Tests
{
    /// <summary>
    /// The set-ups the tests share. Each test starts as a new run of the program does: a fresh
    /// engine and fresh process-wide game state (Globals, the save, the event bus, the console
    /// and the objects the game makes once per run).
    /// </summary>
    public static class Fixture
    {
        /// <summary>Made on first use: the next use after the reset makes a new one.</summary>
        private static readonly Type[] MadeOnFirstUse =
        {
            typeof(Globals), typeof(Dispatcher), typeof(PersistenceModel), typeof(PersistenceShim),
            typeof(ShellExecuter), typeof(PostOffice), typeof(Expressions), typeof(AdvFiniteController),
            typeof(WidgetService)
        };

        /// <summary>
        /// Made with their class, holding engine objects or listening to Globals or the event bus:
        /// made again, in this order.
        /// </summary>
        private static readonly Type[] MadeWithTheirClass =
        {
            typeof(UnityCallbacks), typeof(MicrophoneData), typeof(AvatarData), typeof(Cache),
            typeof(EnterpriseAuthentication), typeof(Recorder), typeof(StateMachine),
            typeof(ContentStateMachine), typeof(AdvVoiceRecorder), typeof(FacebookService), typeof(LeaderBoard),
            typeof(VIEW.Viewboards.ChannelGuide)
        };

        /// <summary>
        /// A new run: the engine reset, its data in new folders under dataRoot (or in the last
        /// run's folders when null), and fresh game state.
        /// </summary>
        public static void Fresh(string dataRoot, bool forgetScenes = false)
        {
            // Each class makes its first one once: done before the reset, so that the one made
            // below is the run's only one.
            foreach (Type type in MadeWithTheirClass)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            EngineLoop.Reset(dataRoot, forgetScenes);
            Context.firstContext = null;
            Application.systemLanguage = SystemLanguage.English;
            foreach (Type type in MadeOnFirstUse)
            {
                Instance(type).SetValue(null, null);
            }
            foreach (Type type in MadeWithTheirClass)
            {
                Instance(type).SetValue(null, Activator.CreateInstance(type, true));
            }
            // The patches are chosen once a launch.
            GetPatchesHelper.returnPatches = null;
        }

        /// <summary>The end of a run: every object and scene gone.</summary>
        public static void End()
        {
            EngineLoop.Reset(null, true);
            Context.firstContext = null;
        }

        private static FieldInfo Instance(Type type)
        {
            return type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).First(f => f.FieldType == type);
        }

        /// <summary>
        /// The avatars the adventure dresses its actors with, preloaded as the first-time menu
        /// preloads them in a run (FTMSetupCommand), through the module's download service.
        /// </summary>
        public static void PreloadAvatars(IDownloadService downloads)
        {
            AvatarData.Instance.downloadService = downloads as DownloadService;
            AvatarData.Instance.Preload();
        }
    }

    /// <summary>
    /// A test of the program from its start: the scenes the player registers, the first scene
    /// loaded, and the game's log kept (with the stack of an exception).
    /// </summary>
    public abstract class PlayerRun : IDisposable
    {
        protected readonly List<string> log = new List<string>();
        protected readonly string root;
        private readonly Application.LogCallback capture;

        protected PlayerRun()
        {
            root = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
            Fixture.Fresh(root);
            capture = (condition, stackTrace, type) => log.Add(condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.logMessageReceived += capture;
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            EngineLoop.LoadScene(Player.Scenes.FIRST);
        }

        /// <summary>A line typed into the game's console once it takes lines, and a frame after it.</summary>
        protected static void Type(string line)
        {
            bool typed = false;
            Xunit.Assert.True(Frames.RunFor(() => typed = typed || Player.Scenes.Type(line)));
            EngineLoop.Step();
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= capture;
            Fixture.End();
            Directory.Delete(root, true);
        }
    }
}
