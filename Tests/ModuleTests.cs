using System;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The modules job: a finished module (MODULE_COMPLETE) is removed and focus goes back to
    /// the module under it, whose own quit command is what quitting the focused module sends.
    /// </summary>
    [Collection("Engine")]
    public class ModuleTests : IDisposable
    {
        public ModuleTests()
        {
            EngineLoop.Reset();
            Context.firstContext = null;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Context.firstContext = null;
        }

        private class LoaderTestContext : RENRODEXContext
        {
            public LoaderTestContext(MonoBehaviour view) : base(view)
            {
            }
        }

        [Fact]
        public void CompletedModuleIsRemovedAndFocusReturnsToTheOneBelow()
        {
            LoaderTestContext context = new LoaderTestContext(new GameObject("Loader").AddComponent<ContextView>());
            IModuleManagerService modules = context.injectionBinder.GetInstance<IModuleManagerService>();
            IEventDispatcher menuDispatcher = new EventDispatcher();
            string quit = null;
            menuDispatcher.AddListener("FTM_QUIT", () => quit = "FTM_QUIT");
            GameObject rhythm = new GameObject("Rhythm");
            modules.Add("FirstTimeMenu", new GameObject("FirstTimeMenu"), menuDispatcher, "FTM_QUIT");
            modules.Add("Rhythm", rhythm, new EventDispatcher(), "RHYTHM_QUIT");
            Assert.Equal("Rhythm", modules.focusedName);

            context.dispatcher.Dispatch("MODULE_COMPLETE", new string[] { "MODULE_COMPLETE", "Rhythm" });
            EngineLoop.Step();

            Assert.False(modules.Contains("Rhythm"));
            Assert.True(rhythm == null);
            Assert.Equal("FirstTimeMenu", modules.focusedName);
            modules.QuitFocusedModule();
            Assert.Equal("FTM_QUIT", quit);
        }
    }
}
