using System;
using System.Collections.Generic;
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The developer console: a typed line goes through ShellExecuter to the ConsoleService, which
    /// runs the command bound to its word, as the loader registers them.
    /// </summary>
    [Collection("Engine")]
    public class ConsoleShellTests : IDisposable
    {
        /// <summary>
        /// The console's own command list for these two words, registered the way the loader
        /// registers DevCommands.
        /// </summary>
        private class VarCommands
        {
#pragma warning disable CS0169
            SetVarCommand set_var;
            PrintVarCommand print_var;
#pragma warning restore CS0169
        }

        private class ConsoleContext : MVCSContext
        {
            public ConsoleContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                injectionBinder.Bind<IConsoleService>().To<ConsoleService>().ToSingleton().CrossContext();
                injectionBinder.Bind<IConsoleRegisterService>().To<ConsoleRegisterService>().ToSingleton();
                injectionBinder.Bind<EnvModel>().To<EnvModel>().ToSingleton().CrossContext();
            }
        }

        private readonly string root = Path.Combine(Path.GetTempPath(), "console-tests-" + Guid.NewGuid().ToString("N"));

        public ConsoleShellTests()
        {
            Fixture.Fresh(root);
        }

        public void Dispose()
        {
            Fixture.End();
            Directory.Delete(root, true);
        }

        [Fact]
        public void LinesPostedToAModuleRunInOrderWhenItProcessesThem()
        {
            ConsoleContext context = new ConsoleContext(new GameObject("console").AddComponent<ContextView>());
            List<string> printed = new List<string>();
            Application.LogCallback capture = (condition, stackTrace, type) => printed.Add(condition);
            Application.logMessageReceived += capture;
            try
            {
                context.injectionBinder.GetInstance<IConsoleService>();
                context.injectionBinder.GetInstance<IConsoleRegisterService>().RegisterAll(new VarCommands());

                PostOffice.Instance.Post("test_box", "set_var test.post.a one");
                // Each line starts when the one before finishes, so a word no command answers
                // must still finish, or the lines after it never run.
                PostOffice.Instance.Post("test_box", "no_such_command");
                PostOffice.Instance.Post("test_box", "set_var test.post.a two");
                PostOffice.Instance.Post("test_box", "print_var test.post.a");
                Assert.Null(Globals.Instance.Get<string>("test.post.a"));

                PostOffice.Instance.Process("test_box");

                Assert.Equal("two", printed[printed.Count - 1]);
            }
            finally
            {
                Application.logMessageReceived -= capture;
                context.OnRemove();
            }
        }
    }

    /// <summary>
    /// The rule that picks between the player's save on disk and a cloud save.
    /// </summary>
    [Collection("Engine")]
    public class PersistenceTests
    {
        [Fact]
        public void RemoteSaveReplacesTheLocalOneOnlyWhenNewer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "c1-save-" + Guid.NewGuid().ToString("N"));
            try
            {
                SaveStateObject older = new SaveStateObject();
                older.ReadBigString("{\"timeStamp\":1,\"values\":{\"k\":\"old\"}}");

                PersistenceModel model = new PersistenceModel(folder);
                model.setString("k", "local");
                model.SetRemoteData(older);
                Assert.Equal("local", model.getString("k"));

                SaveStateObject newer = new SaveStateObject();
                newer.ReadBigString("{\"timeStamp\":" + DateTime.UtcNow.AddDays(1).Ticks + ",\"values\":{\"k\":\"cloud\"}}");
                model.SetRemoteData(newer);
                Assert.Equal("cloud", model.getString("k"));
                Assert.Equal("cloud", new PersistenceModel(folder).getString("k"));
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
