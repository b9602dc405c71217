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
    /// and frames stepped.
    /// </summary>
    [Collection("Engine")]
    public class BootTests : PlayerRun
    {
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
    }
}
