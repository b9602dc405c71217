using System;
using System.IO;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The developer console: lines posted to a module's box run through ShellExecuter and the
    /// ConsoleService with the Loader's commands, from the program's start.
    /// </summary>
    [Collection("Engine")]
    public class ConsoleShellTests : PlayerRun
    {
        [Fact]
        public void LinesPostedToAModuleRunInOrderWhenItProcessesThem()
        {
            Assert.True(Frames.RunFor(() => Player.Scenes.Type("set_var test.post.a zero")));

            PostOffice.Instance.Post("test_box", "set_var test.post.a one");
            // Each line starts when the one before finishes, so a word no command answers
            // must still finish, or the lines after it never run.
            PostOffice.Instance.Post("test_box", "no_such_command");
            PostOffice.Instance.Post("test_box", "set_var test.post.a two");
            PostOffice.Instance.Post("test_box", "print_var test.post.a");
            Assert.Equal("zero", Globals.Instance.Get<string>("test.post.a"));

            PostOffice.Instance.Process("test_box");

            Assert.Equal("two", log[log.Count - 1]);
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
