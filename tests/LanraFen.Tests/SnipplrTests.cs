/*
 * Tests that drive the Snipplr module end to end against a local XML-RPC server started per test.
 * The constructor writes the seed file, launches the server, and registers the root services. It
 * then points the configuration's custom proxy at the server and registers the UI extension sites.
 * Each test calls Load, then acts through menu items, the toolbar and event topics. It checks the
 * folder tree the module fires through SnipplrReady, the saved files and the error log. Dispose
 * closes forms, clears the Snipplr flags, stops the server and deletes the temp directory; xUnit
 * builds a new instance for every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.Snipplr;
using Xunit;

namespace LanraFen.Tests
{
    /// <summary>
    /// The Snipplr mirror as the program joins it (root services, the sites DetailUI and the shell
    /// register, the file store's and Snipplr's modules), against the stand-in server
    /// (stubs/snipplr-server) reached through the custom proxy.
    /// </summary>
    public class SnipplrTests : IDisposable
    {
        /// <summary>
        /// Only the first user has a key, so the second key tried in the first test is unknown to
        /// the server. Snippet 1's source holds &lt; and &amp;&amp; to test XML escaping in saved
        /// files. The favorites map gives the first user snippet 3, owned by the other user, so
        /// Favorites holds one snippet and Published the first user's two.
        /// </summary>
        private const string Seed = @"{ ""users"": [ { ""name"": ""alice"", ""key"": ""k-alice"" }, { ""name"": ""bob"" } ],
  ""snippets"": [
    { ""id"": 1, ""owner"": ""alice"", ""title"": ""Hello"", ""language"": ""csharp"", ""source"": ""if (a < b && c) {}"", ""tags"": ""x y"", ""updated"": ""2020-01-01T00:00:00"" },
    { ""id"": 2, ""owner"": ""alice"", ""title"": ""List"", ""language"": ""bash"", ""source"": ""ls"", ""tags"": ""sh"", ""updated"": ""2020-01-01T00:00:00"" },
    { ""id"": 3, ""owner"": ""bob"", ""title"": ""Swap"", ""language"": ""python"", ""source"": ""a, b = b, a"", ""tags"": ""py"", ""updated"": ""2020-01-01T00:00:00"" } ],
  ""favorites"": { ""alice"": [3] } }";

        /// <summary>
        /// Hosts the services, items, extension sites and event topics; the Recorder and both
        /// modules are added to it.
        /// </summary>
        private WorkItem _Root = new WorkItem();
        /// <summary>
        /// Registered as IExceptionService; every test expects Codes to stay empty except the
        /// refused remove at the end of the remove test.
        /// </summary>
        private ErrorLog _Errors = new ErrorLog();
        /// <summary>
        /// These strips are never shown; they exist so the module can add items to them through the
        /// registered sites and the tests can find and click those items.
        /// </summary>
        private MenuStrip _MainMenu = new MenuStrip();
        private ToolStrip _Toolbar = new ToolStrip();
        private ToolStripMenuItem _FileMenu = new ToolStripMenuItem("File");
        private ContextMenuStrip _SnippetMenu = new ContextMenuStrip();
        private ContextMenuStrip _ResultMenu = new ContextMenuStrip();
        private ContextMenuStrip _FolderMenu = new ContextMenuStrip();
        /// <summary>
        /// A unique directory per test instance, so parallel or repeated runs never share a seed
        /// file.
        /// </summary>
        private string _Dir = Path.Combine(Path.GetTempPath(), "lfsnipplr-" + Guid.NewGuid().ToString("N"));
        private Process _Server;
        private string _ServerUrl;
        /// <summary>
        /// The object the configuration service returns; tests change it directly and read back
        /// what the module wrote into it.
        /// </summary>
        private SnipItConfig _Config;
        private Recorder _Recorder;

        public SnipplrTests()
        {
            // The seed must be on disk before StartServer, because the server reads it at launch,
            // and _ServerUrl must be known before ProxyServerAddress is set below.
            Directory.CreateDirectory(_Dir);
            File.WriteAllText(Path.Combine(_Dir, "seed.json"), Seed);
            StartServer();
            // Deleting the local mirror folder means every test starts with no saved copies from
            // an earlier test.
            if (Directory.Exists(Infrastructure.Interface.Constants.Constants.SnipplrFolder))
                Directory.Delete(Infrastructure.Interface.Constants.Constants.SnipplrFolder, true);

            _Root.Services.Add<IConfigurationService>(new ConfigurationService());
            _Root.Services.Add<IExceptionService>(_Errors);
            _Root.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            _Config = _Root.Services.Get<IConfigurationService>().GetConfiguration();
            _Config.TopLevelFolders.Clear();
            _Config.SnipplrAPIKey = "k-alice";
            _Config.ShowSnipplrFolder = true;
            // With the default proxy off and a custom proxy set to the server's URL, the module's
            // requests reach the test server, without credentials.
            _Config.UseDefaultProxy = false;
            _Config.UseCustomProxySettings = true;
            _Config.UseProxyCredentials = false;
            _Config.ProxyServerAddress = _ServerUrl;

            // The sites DetailUI and the shell register before Snipplr loads.
            ToolStripMenuItem options = new ToolStripMenuItem("Options");
            _MainMenu.Items.Add(options);
            // A menu item registered as a site makes added items go into its owner's collection.
            // That is why the Snipplr property searches _MainMenu.Items and the publish entry is
            // found in _FileMenu.DropDownItems.
            _Root.UIExtensionSites.RegisterSite("TopLevelMenu", options);
            ToolStripMenuItem delete = new ToolStripMenuItem("Delete Snippet");
            _FileMenu.DropDownItems.Add(delete);
            _Root.UIExtensionSites.RegisterSite("FileMenuSnippetActions", delete);
            _Root.UIExtensionSites.RegisterSite("MainToolbar", _Toolbar);
            _Root.UIExtensionSites.RegisterSite("SnipplrContextMenu", _SnippetMenu);
            _Root.UIExtensionSites.RegisterSite("SnipplrSearchResultContextMenu", _ResultMenu);
            _Root.UIExtensionSites.RegisterSite("SnipplrFolderContextMenu", _FolderMenu);
        }

        /// <summary>
        /// Sites and configuration are already in place when this runs, so each test chooses its
        /// settings before the module reads them.
        /// </summary>
        private void Load()
        {
            // Added first so its SnipplrReady subscription is wired before the Snipplr module
            // fires that topic during its Load; the file store module loads ahead of Snipplr's.
            _Recorder = _Root.Items.AddNew<Recorder>();
            _Root.Items.AddNew<LanraFen.Services.File.Module>().Load();
            _Root.Items.AddNew<LanraFen.Snipplr.Module>().Load();
        }

        public void Dispose()
        {
            // ToArray copies the list first, because disposing a form removes it from
            // Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
            _Config.SnipplrAPIKey = null;
            _Config.ShowSnipplrFolder = false;
            // One test kills the server itself, and Process.Kill on an exited process throws
            // InvalidOperationException.
            if (!_Server.HasExited)
                _Server.Kill();
            Directory.Delete(_Dir, true);
        }

        [Fact]
        public void ConfigureSettingsChecksTheKeyThenShowsTheMirror()
        {
            // No key and the folder off, so Load publishes no root and the show item stays
            // disabled until settings are configured.
            _Config.SnipplrAPIKey = null;
            _Config.ShowSnipplrFolder = false;
            Load();
            Assert.Null(_Recorder.Root);
            Assert.False(Item(Snipplr.DropDownItems, "Show Snipplr Snippets").Enabled);

            // Unknown key, then a known key behind a proxy nobody listens on: no folder, a message.
            Assert.NotNull(Configure("k-bob", _ServerUrl));
            Assert.NotNull(Configure("k-alice", "http://127.0.0.1:1"));
            Assert.Null(_Recorder.Root);
            Assert.False(_Config.ShowSnipplrFolder);

            // Null means no message box: the key was accepted. The flags and proxy choice are
            // saved, the show item is checked, and the root has Favorite then Published, the order
            // the Favorites and Published helpers rely on.
            Assert.Null(Configure("k-alice", _ServerUrl));
            Assert.True(_Config.ShowSnipplrFolder && !_Config.UseDefaultProxy && _Config.UseCustomProxySettings);
            Assert.True(((ToolStripMenuItem)Item(Snipplr.DropDownItems, "Show Snipplr Snippets")).Checked);
            Assert.Equal(new[] { "Favorite Snippets", "Published Snippets" }, _Recorder.Root.ChildFolders.Select(f => f.Name));
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void FavoritesAndOwnSnippetsAreMirroredIntoCategoryFoldersAndKeptOffline()
        {
            Load();
            Assert.Equal("Snipplr Snippets", _Recorder.Root.Name);
            AssertMirror();
            SnipplrSnippet hello = Find(Published, "Hello");
            Assert.Equal("if (a < b && c) {}", hello.Content);
            Assert.Equal(new DateTime(2020, 1, 1), hello.LastSnipplrUpdated);
            Assert.False(hello.IsFavorite);
            Assert.True(Find(Favorites, "Swap").IsFavorite);
            // The saved copy is XML. It keeps the Snipplr ID, but IsFavorite and WasReconcilled
            // are never written; the favorite state comes from which category folder the snippet
            // is in.
            string file = File.ReadAllText(hello.FilePath);
            Assert.Contains("<SnipplrID>1</SnipplrID>", file);
            Assert.DoesNotContain("IsFavorite", file);
            Assert.DoesNotContain("WasReconcilled", file);
            // Saved copies are laid out as SnipplrFolder, then personal, then the snippet's
            // language.
            Assert.StartsWith(Path.Combine(Infrastructure.Interface.Constants.Constants.SnipplrFolder, "personal", "csharp"), hello.FilePath);

            // Show off removes the folder, show on brings it back.
            Folder shown = _Recorder.Root;
            Click(Snipplr.DropDownItems, "Show Snipplr Snippets");
            Assert.True(shown.WasRemoved);
            Assert.False(_Config.ShowSnipplrFolder);
            Click(Snipplr.DropDownItems, "Show Snipplr Snippets");
            // Showing the folder again builds a new root Folder and fires SnipplrReady again, so
            // the Recorder holds a different instance.
            Assert.NotSame(shown, _Recorder.Root);

            // The service gone, Refresh shows the saved copies.
            _Server.Kill();
            // WaitForExit ensures the process is gone before Refresh. The tree rebuilt from the
            // saved files must then match the online one, with no error logged.
            _Server.WaitForExit();
            Click(_FolderMenu.Items, "Refresh");
            AssertMirror();
            Assert.Equal("a, b = b, a", Find(Favorites, "Swap").Content);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void PublishFromToolbarAndFileMenuShowsTheSnippetsUnderPublished()
        {
            Load();
            ToolStripItem button = _Toolbar.Items.Cast<ToolStripItem>().Single(i => i.ToolTipText == "Publish Snippet to Snipplr");
            // Disabled until a local snippet is selected.
            Assert.False(button.Enabled);

            // Category C# is published with language csharp and Text with text, as the expected
            // paths below show.
            Publish<Snippet>("SnippetSelected", new Snippet { Description = "Mine", Category = "C#", Content = "int x = 1 < 2 ? 1 : 0;", Tags = { "a", "b" } });
            button.PerformClick();
            Publish<Snippet>("SnippetSelected", new Snippet { Description = "Also mine", Category = "Text", Content = "plain" });
            Click(_FileMenu.DropDownItems, "Publish Snippet to Snipplr");

            // Paths sorts ordinally, so "bash" < "csharp" < "text" gives a fixed order whatever
            // the server returns.
            Assert.Equal(new[] { "bash/List", "csharp/Hello", "csharp/Mine", "text/Also mine" }, Paths(Published));
            Assert.Equal("int x = 1 < 2 ? 1 : 0;", Find(Published, "Mine").Content);
            // A folder selection turns publishing off again.
            Publish("FolderSelected", new Folder());
            Assert.False(button.Enabled);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void SelectingASnipplrSnippetTurnsPublishOff()
        {
            Load();
            ToolStripItem button = _Toolbar.Items.Cast<ToolStripItem>().Single(i => i.ToolTipText == "Publish Snippet to Snipplr");
            Publish<Snippet>("SnippetSelected", new Snippet { Description = "Local", Category = "Text", Content = "local" });
            Assert.True(button.Enabled);
            // Selecting a SnipplrSnippet disables both publish entries even though a local snippet
            // enabled them just before.
            Publish<Snippet>("SnipplrSnippetSelected", Find(Published, "Hello"));
            Assert.False(button.Enabled);
            Assert.False(Item(_FileMenu.DropDownItems, "Publish Snippet to Snipplr").Enabled);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void RemoveTakesFavouritesOffAndDeletesOwnSnippetsAndCopyWorksFromBothMenus()
        {
            Load();
            Assert.Equal(new[] { "Browse Online", "Copy to Clipboard", "Remove" }, _SnippetMenu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "Copy to Clipboard" }, _ResultMenu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            // A ToolStripItem has one Owner, so each menu must hold its own Copy item rather than
            // share one.
            Assert.Same(_SnippetMenu, Item(_SnippetMenu.Items, "Copy to Clipboard").Owner);
            Assert.Same(_ResultMenu, Item(_ResultMenu.Items, "Copy to Clipboard").Owner);
            SnipplrSnippet hello = Find(Published, "Hello");
            Publish<Snippet>("SnipplrSnippetSelected", hello);
            // Copy acts on the last snippet fired on SnipplrSnippetSelected, whichever menu it is
            // clicked from.
            Click(_SnippetMenu.Items, "Copy to Clipboard");
            Assert.Equal("if (a < b && c) {}", Clipboard.GetText());
            Publish<Snippet>("SnipplrSnippetSelected", Find(Favorites, "Swap"));
            Click(_ResultMenu.Items, "Copy to Clipboard");
            Assert.Equal("a, b = b, a", Clipboard.GetText());

            SnipplrSnippet swap = Find(Favorites, "Swap");
            bool removed = false;
            swap.SnippetRemoved += delegate { removed = true; };
            // Swap is a favorite, so Remove takes it off the favorites, fires SnippetRemoved and
            // deletes its saved file.
            Click(_SnippetMenu.Items, "Remove");
            Assert.True(removed);
            Assert.False(File.Exists(swap.FilePath));
            Publish<Snippet>("SnipplrSnippetSelected", hello);
            // Hello is the first user's own snippet, so Remove deletes it on the server.
            Click(_SnippetMenu.Items, "Remove");

            // After a refresh from the server, neither removed snippet comes back.
            Click(Snipplr.DropDownItems, "Refresh Snippets");
            Assert.Empty(Paths(Favorites));
            Assert.Equal(new[] { "bash/List" }, Paths(Published));

            // A remove the service refuses keeps the local copy and reports 70006.
            SnipplrSnippet list = Find(Published, "List");
            // Flagging List as a favorite, which the server does not hold it as, makes the remove
            // one the server refuses.
            list.IsFavorite = true;
            Publish<Snippet>("SnipplrSnippetSelected", list);
            Click(_SnippetMenu.Items, "Remove");
            Assert.True(File.Exists(list.FilePath));
            Assert.Single(_Errors.Codes);
            Assert.StartsWith("70006", _Errors.Codes[0]);
        }

        [Fact]
        public void SnippetChangedOnTheServerIsFetchedAgain()
        {
            Load();
            SnipplrSnippet before = Find(Published, "Hello");
            string tags = before.TagString;
            // Calls the server directly with Proxy null, bypassing the module, so only the
            // server's data changes.
            ITestHook hook = XmlRpcProxyGen.Create<ITestHook>();
            hook.Url = _ServerUrl + "/";
            hook.Proxy = null;
            hook.Touch(1, "changed <code>");

            Click(_FolderMenu.Items, "Refresh");
            SnipplrSnippet after = Find(Published, "Hello");
            Assert.Equal("changed <code>", after.Content);
            // Refresh fetches the changed snippet again. Path and tags stay the same, the new
            // content is written escaped, and the mirror keeps its shape.
            Assert.True(after.LastSnipplrUpdated > before.LastSnipplrUpdated);
            Assert.Equal(before.FilePath, after.FilePath);
            Assert.Equal(tags, after.TagString);
            Assert.Contains("changed &lt;code&gt;", File.ReadAllText(after.FilePath));
            AssertMirror();

            // A new language moves the snippet into that category folder, where it stays, once.
            hook.Touch(1, "ls -l", "bash");
            Click(_FolderMenu.Items, "Refresh");
            Assert.Equal(new[] { "bash/Hello", "bash/List" }, Paths(Published));
            Assert.Equal("1", Find(Published, "Hello").SnipplrID);
            // A second refresh must not duplicate the moved snippet. The bash directory holds
            // exactly two files, Hello and List.
            Click(_FolderMenu.Items, "Refresh");
            Assert.Equal(new[] { "bash/Hello", "bash/List" }, Paths(Published));
            Assert.Equal(2, Directory.GetFiles(Path.GetDirectoryName(Find(Published, "Hello").FilePath)).Length);
            Assert.Empty(_Errors.Codes);
        }

        #region Helpers

        private ToolStripMenuItem Snipplr
        {
            get { return (ToolStripMenuItem)Item(_MainMenu.Items, "Snipplr Options"); }
        }

        private Folder Favorites
        {
            // Index 0 and 1 rely on the child order asserted in the first test.
            get { return _Recorder.Root.ChildFolders[0]; }
        }

        private Folder Published
        {
            get { return _Recorder.Root.ChildFolders[1]; }
        }

        private void AssertMirror()
        {
            Assert.Equal(new[] { "python/Swap" }, Paths(Favorites));
            Assert.Equal(new[] { "bash/List", "csharp/Hello" }, Paths(Published));
        }

        private static IEnumerable<string> Paths(Folder top)
        {
            // Gives "category/description" for every snippet one level below top, e.g.
            // "python/Swap". Ordinal sort keeps comparisons independent of culture and listing
            // order.
            return top.ChildFolders.SelectMany(c => c.Snippets.Select(s => c.Name + "/" + s.Description)).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        private static SnipplrSnippet Find(Folder top, string description)
        {
            // Single throws on zero or several matches, and the cast throws if the snippet is not
            // a SnipplrSnippet.
            return (SnipplrSnippet)top.ChildFolders.SelectMany(c => c.Snippets).Single(s => s.Description == description);
        }

        private static ToolStripItem Item(ToolStripItemCollection items, string text)
        {
            return items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        private static void Click(ToolStripItemCollection items, string text)
        {
            Item(items, text).PerformClick();
        }

        private void Publish<T>(string topic, T data)
        {
            // The explicit T matters. Publish<Snippet> with a SnipplrSnippet builds
            // EventArgs<Snippet>, the type the topic's subscribers take.
            _Root.EventTopics[topic].Fire(this, new EventArgs<T>(data));
        }

        /// <summary>
        /// Configure Snipplr Settings with the key and custom proxy; returns the text of the message
        /// box that follows, null when there is none.
        /// </summary>
        private string Configure(string key, string proxy)
        {
            // Clicking the menu item shows the dialog modally, so Click blocks. A Windows Forms
            // timer ticks through the modal message loop, which lets the delegate act while the
            // dialog is open.
            string message = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // On a tick with no modal form nothing happens. The first tick finding
                // SnipplrDialog fills and accepts it; a later modal form is taken as the message
                // box.
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                SnipplrDialog dialog = modal as SnipplrDialog;
                if (dialog != null)
                {
                    dialog.APIKey = key;
                    dialog.UseDefault = false;
                    dialog.ProxyServer = proxy;
                    dialog.DialogResult = DialogResult.OK;
                }
                else if (modal != null)
                {
                    // The message text is the box's controls' texts joined by spaces; if several
                    // boxes appear, only the last one's text is kept.
                    message = string.Join(" ", modal.Controls.Cast<Control>().Select(c => c.Text));
                    modal.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            Click(Snipplr.DropDownItems, "Configure Snipplr Settings");
            // Runs only after Click returns, once every modal form it opened has closed.
            timer.Dispose();
            return message;
        }

        /// <summary>
        /// Starts the stand-in server on a free port and reads the address it prints.
        /// </summary>
        private void StartServer()
        {
            string root = Path.GetDirectoryName(typeof(SnipplrTests).Assembly.Location);
            // Walks up from the test assembly's directory until it finds the server script.
            while (!File.Exists(Path.Combine(root, "stubs", "snipplr-server", "snipplr_server.py")))
                root = Path.GetDirectoryName(root);
            ProcessStartInfo start = new ProcessStartInfo("python3");
            // Port 0 lets the server take any free port; it reports the address it bound.
            start.Arguments = string.Format("\"{0}\" --port 0 \"{1}\"", Path.Combine(root, "stubs", "snipplr-server", "snipplr_server.py"), Path.Combine(_Dir, "seed.json"));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            _Server = Process.Start(start);
            // An empty handler with BeginErrorReadLine keeps draining stderr, so the server never
            // blocks on a full pipe.
            _Server.ErrorDataReceived += delegate { };
            _Server.BeginErrorReadLine();
            string line = _Server.StandardOutput.ReadLine();
            _ServerUrl = "http://" + line.Substring(line.LastIndexOf(' ') + 1);
        }

        #endregion

        #region Test doubles

        /// <summary>
        /// The stand-in server's test hook: changes a snippet's source and its time of change.
        /// </summary>
        public interface ITestHook : IXmlRpcProxy
        {
            /// <summary>
            /// Both overloads call the same XML-RPC method, sending two or three parameters.
            /// </summary>
            [XmlRpcMethod("test.touch")]
            int Touch(int snippetId, string source);

            [XmlRpcMethod("test.touch")]
            int Touch(int snippetId, string source, string language);
        }

        /// <summary>
        /// Keeps the last Snipplr root folder the module published.
        /// </summary>
        public class Recorder
        {
            /// <summary>
            /// Null until SnipplrReady fires, then replaced on every firing.
            /// </summary>
            public Folder Root;

            /// <summary>
            /// Wired when the Recorder is created through Items.AddNew on the work item.
            /// </summary>
            [EventSubscription("SnipplrReady")]
            public void OnSnipplrReady(object sender, EventArgs<Folder> e)
            {
                Root = e.Data;
            }
        }

        #endregion
    }
}
