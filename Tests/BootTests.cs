using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Loader;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The start, run as the player runs it: the scenes it registers, the first scene loaded,
    /// frames stepped, and lines typed into the game's console.
    /// </summary>
    [Collection("Engine")]
    public class BootTests : IDisposable
    {
        private readonly string root;
        private readonly List<string> log = new List<string>();
        private readonly Application.LogCallback capture;

        public BootTests()
        {
            root = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
            EngineLoop.Reset(root);
            Context.firstContext = null;
            ShellExecuter.Instance.console = null;
            capture = (condition, stackTrace, type) => log.Add(condition);
            Application.logMessageReceived += capture;
            Player.Scenes.Prepare();
            Player.Scenes.RegisterAll();
            EngineLoop.LoadScene(Player.Scenes.FIRST);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= capture;
            EngineLoop.Reset(null, true);
            Context.firstContext = null;
            Directory.Delete(root, true);
        }


        private static bool Loaded(string scene)
        {
            try
            {
                return SceneManager.GetSceneByName(scene).GetRootGameObjects().Length > 0;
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

        [Fact]
        public void TypedSetVarThenPrintVarLogsTheValue()
        {
            Assert.True(RunFor(() => Player.Scenes.Type("set_var boot.test.x 5")));
            Assert.True(Player.Scenes.Type("print_var boot.test.x"));
            Assert.Equal("5", log[log.Count - 1]);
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
    }
}
