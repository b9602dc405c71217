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
    /// runs the command bound to its word, as the loader registers them. Globals and the shell
    /// executer are process-wide, so each test uses keys of its own.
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

        public ConsoleShellTests()
        {
            Context.firstContext = null;
        }

        public void Dispose()
        {
            Context.firstContext = null;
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
    /// The player's save on disk, and the rule that picks between it and a cloud save.
    /// </summary>
    [Collection("Engine")]
    public class PersistenceTests
    {
        [Fact]
        public void SavedValueIsThereForANewInstanceOnTheSameFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "c1-save-" + Guid.NewGuid().ToString("N"));
            try
            {
                PersistenceModel first = new PersistenceModel(folder);
                first.setString("progress.popups.welcome", "shown");
                first.setBool("prefs.sfxEnabled", true);
                first.setInt("progress.resources.energy", 7);
                first.update();

                PersistenceModel second = new PersistenceModel(folder);

                Assert.Equal("shown", second.getString("progress.popups.welcome"));
                Assert.True(second.getBool("prefs.sfxEnabled"));
                Assert.Equal(7, second.getInt("progress.resources.energy"));
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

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

    /// <summary>
    /// The rules of the Globals value store that the console and the views rest on.
    /// </summary>
    [Collection("Engine")]
    public class GlobalsTests
    {
        [Fact]
        public void TextReadsBackAsTheTypeAskedFor()
        {
            Globals g = Globals.Instance;
            g.Set("test.globals.flag", "true");
            g.Set("test.globals.count", "12");
            g.Set("test.globals.ratio", "1.5");

            Assert.True(g.Get<bool>("test.globals.flag"));
            Assert.Equal(12, g.Get<int>("test.globals.count"));
            Assert.Equal(1.5f, g.Get<float>("test.globals.ratio"));
            Assert.False(g.Get<bool>("test.globals.missing"));
            Assert.Null(g.Get<string>("test.globals.missing"));
        }

        [Fact]
        public void ListenersHearEachSetUntilRemoved()
        {
            Globals g = Globals.Instance;
            List<int> heard = new List<int>();
            int blind = 0;
            Globals.OnChange<int> typed = value => heard.Add(value);
            Globals.BlindOnChange onBlind = () => blind++;
            g.Set("test.globals.listened", 1);

            g.AddListener<int>("test.globals.listened", typed, true);
            g.AddListener("test.globals.listened", onBlind, false);
            g.Set("test.globals.listened", "2");
            g.RemoveListener<int>("test.globals.listened", typed);
            g.RemoveListener("test.globals.listened", onBlind);
            g.Set("test.globals.listened", 3);

            Assert.Equal(new List<int> { 1, 2 }, heard);
            Assert.Equal(1, blind);
        }

        [Fact]
        public void SheetRowsLoadUnderTheirIdsAndPatchesMerge()
        {
            Globals g = Globals.Instance;
            g.LoadJSON("test.sheet", "{\"strings\":[{\"id\":\"title\",\"text\":\"Hello\"},{\"id\":\"bye\",\"text\":\"Bye\"}]}");
            g.LoadJSON("test.sheet", "{\"strings\":[{\"id\":\"title\",\"text\":\"Hi\"}]}");

            Assert.Equal("Hi", g.Get<string>("test.sheet.strings.title.text"));
            Assert.Equal("Bye", g.Get<string>("test.sheet.strings.bye.text"));
            Assert.Equal(new HashSet<string> { "title", "bye" }, g.Get<HashSet<string>>("test.sheet.strings"));
        }

        [Fact]
        public void DeleteTreeRemovesOnlyTheKeyAndWhatIsBelowIt()
        {
            Globals g = Globals.Instance;
            g.Set("test.tree.a", 1);
            g.Set("test.tree.a.b", 2);
            g.Set("test.tree.ab", 3);

            GlobalsLookupX.DeleteTree(g, "test.tree.a");

            Assert.Equal(new List<object> { "test.tree.ab" }, GlobalsLookupX.StartsWith(g, "test.tree."));
        }
    }
}
