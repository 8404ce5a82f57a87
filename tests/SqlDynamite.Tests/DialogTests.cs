using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Gtk;
using SqlDynamite.Util;
using SqlDynamiteX;
using Xunit;

// ConfigWindow.CreateMetadataFinder loads the word lists of one shared syntax provider, as the
// single-threaded program does: the test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SqlDynamite.Tests
{
    /// <summary>
    /// The Gtk dialogs, on the display that .ci/run starts with xvfb-run.
    /// </summary>
    public class DialogTests
    {
        static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "dynamite-tests-" + Guid.NewGuid());

        static DialogTests()
        {
            // ListWindow keeps its profiles under the user's configuration folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            Application.Init();
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static void Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Calls a handler that opens a message box, answers the box with response and returns
        /// its text.
        /// </summary>
        static string Answer(System.Action handler, ResponseType response)
        {
            string text = null;
            var timer = GLib.Timeout.Add(50, () =>
            {
                var box = Window.ListToplevels().OfType<MessageDialog>().FirstOrDefault(d => d.Visible);
                if (box == null)
                    return true;
                text = box.Text;
                box.Respond(response);
                return false;
            });
            handler();
            GLib.Source.Remove(timer);
            return text;
        }

        [Fact]
        public void ConfigWindowChecksItsFieldsAndMasksThePassword()
        {
            var win = new ConfigWindow();
            var warning = Answer(() => Call(win, "OnButtonOkClicked", win, EventArgs.Empty), ResponseType.Ok);
            Assert.Contains("Connection name is empty", warning);
            Assert.Contains("Database server type is empty", warning);
            Assert.Contains("Server name or IP address is empty", warning);

            win._ServerType = "PostgreSQL";
            win._Server = "db.example";
            win._User = "me";
            win._Password = "secret";
            Assert.Equal("Host=db.example;Database=;Username=me;Password=******", Field<TextView>(win, "ConnectionStringEntry").Buffer.Text);

            win._ConnectionName = "pg";
            Assert.Null(Answer(() => Call(win, "OnButtonOkClicked", win, EventArgs.Empty), ResponseType.Ok));
            win.Destroy();
        }

        [Fact]
        public void TestShowsTheProvidersErrorEvenWithBraces()
        {
            var win = new ConfigWindow { _ServerType = "MongoDb", _Server = "127.0.0.1:1" };
            Assert.Contains("selecting a server", Answer(() => Call(win, "OnButtonTestClicked", win, EventArgs.Empty), ResponseType.Ok));
            win.Destroy();
        }

        [Fact]
        public void OracleDatabaseListComesFromTheTnsnamesBesideTnspingsSqlnet()
        {
            var dir = Path.Combine(ConfigHome, "oracle");
            Directory.CreateDirectory(dir);
            // The last line reaches the pipe after tnsping itself has exited.
            File.WriteAllText(Path.Combine(dir, "tnsping"), "#!/bin/sh\necho 'Used parameter files:'\n(sleep 1; echo '" + Path.Combine(dir, "sqlnet.ora") + "') &\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "tnsping")).WaitForExit();
            File.WriteAllText(Path.Combine(dir, "tnsnames.ora"), "SALES =\n  (DESCRIPTION = (ADDRESS = (PROTOCOL = TCP)(HOST = db)(PORT = 1521)))\nHR.EXAMPLE=(DESCRIPTION=)\n");
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            var win = new ConfigWindow { _ServerType = "Oracle", _Server = "db" };
            Call(win, "OnButtonDatabaseClicked", win, EventArgs.Empty);
            Environment.SetEnvironmentVariable("PATH", path);
            var model = Field<ComboBox>(win, "Database").Model;
            Assert.Equal(new[] { "SALES", "HR.EXAMPLE" }, Enumerable.Range(0, model.IterNChildren()).Select(i => { model.IterNthChild(out TreeIter it, i); return (string)model.GetValue(it, 0); }));
            win.Destroy();
        }

        [Fact]
        public void EveryServerTypeOfTheDialogHasItsFinderAndProviderInTheCore()
        {
            var win = new ConfigWindow();
            var model = Field<ComboBox>(win, "ServerType").Model;
            var offered = Enumerable.Range(0, model.IterNChildren()).Select(i => { model.IterNthChild(out TreeIter it, i); return (string)model.GetValue(it, 0); }).ToList();
            win.Destroy();
            Assert.Equal(25, offered.Count);
            var providers = SqlDynamite.Common.MetadataFinderHelper.ProvidersList.ToDictionary(p => p.Item1, p => p.Item2);
            foreach (var type in offered)
            {
                Assert.False(string.IsNullOrEmpty(providers[type]), type);
                Assert.Equal(ConfigWindow.CreateMetadataFinder(type).GetType(), SqlDynamite.Common.MetadataFinderHelper.CreateMetadataFinder(type).GetType());
            }
        }

        [Fact]
        public void AddSavesTheProfileOnlyOnceItsFieldsPass()
        {
            var file = Path.Combine(ConfigHome, "SQL Dynamite", "SQL_Dynamite.xml");
            var list = new ListWindow();
            string warning = null;
            var user = GLib.Timeout.Add(50, () =>
            {
                var win = Window.ListToplevels().OfType<ConfigWindow>().FirstOrDefault(d => d.Visible);
                if (win == null)
                    return true;
                var ok = Field<Button>(win, "buttonOk");
                if (warning != null)
                {
                    win._ConnectionName = "added";
                    ok.Click();
                    return false;
                }
                win._ServerType = "SQLite";
                warning = Answer(ok.Click, ResponseType.Ok);
                return true;
            });
            Call(list, "OnButtonAddClicked", list, EventArgs.Empty);
            GLib.Source.Remove(user);
            Assert.Equal("Connection name is empty" + Environment.NewLine, warning);
            var saved = XmlUtil.LoadConfig(file);
            Assert.DoesNotContain(saved, i => i.Name == "");
            Assert.Equal("SQLite", saved.Single(i => i.Name == "added").ServerType);
            XmlUtil.DeleteConfig(file, "added");
            list.Destroy();
        }

        [Fact]
        public void ConnectionListMakesDefaultAndDeletes()
        {
            var file = Path.Combine(ConfigHome, "SQL Dynamite", "SQL_Dynamite.xml");
            var list = new ListWindow();
            Assert.Equal(file, typeof(ListWindow).GetField("ConfigFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            XmlUtil.InsertConfig(file, "one", new ServerInfo("PostgreSQL", "", "h", "d", "u", "p", "False", ".NET", "one"));
            XmlUtil.InsertConfig(file, "two", new ServerInfo("MySQL", "", "h", "d", "u", "p", "False", ".NET", "two"));
            list.Destroy();
            list = new ListWindow();
            var view = Field<TreeView>(list, "Connections");
            Assert.Equal(2, view.Model.IterNChildren());

            view.Selection.SelectPath(new TreePath("1"));
            Call(list, "OnButtonDefaultClicked", list, EventArgs.Empty);
            Assert.Equal(new[] { Tuple.Create("one", false), Tuple.Create("two", true) }, XmlUtil.SelectConfig(file).ToArray());

            view.Selection.SelectPath(new TreePath("0"));
            Assert.Equal("Do you want to delete this entry?", Answer(() => Call(list, "OnButtonDeleteClicked", list, EventArgs.Empty), ResponseType.No));
            Assert.Equal(2, XmlUtil.LoadConfig(file).Count);
            Answer(() => Call(list, "OnButtonDeleteClicked", list, EventArgs.Empty), ResponseType.Yes);
            Assert.Equal(new[] { "two" }, XmlUtil.LoadConfig(file).Select(i => i.Name));
            Assert.Equal(1, Field<TreeView>(list, "Connections").Model.IterNChildren());
            list.Destroy();
        }
    }
}
