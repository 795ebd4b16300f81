/*
 * Drives the side bar window as the program starts it, with real snippet files in a temp directory
 * and a root work item whose services are added by hand. An exception service records error codes
 * so each test can assert that none occurred. The shell's private controls and handlers are
 * reached by reflection through Tree, Field and Call, so renaming those members breaks these
 * tests. Every test except the licence one must call Start first. Dispose frees the shell and hot
 * keys and restores the shared configuration values the tests change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Crownwood.DotNetMagic.Controls;
using LanraFen.Infrastructure.Interface;
using LanraFen.Infrastructure.Library.Services;
using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.UI;
using LanraFen.UI.Controls;
using Xunit;
using ServicesFileModule = LanraFen.Services.File.Module;
using TreeControlStyles = LanraFen.Services.Interface.TreeControlStyles;

namespace LanraFen.Tests
{
    /// <summary>
    /// The side bar as the program starts it: a root work item with the root services,
    /// the shell built through it, the file store's Module loaded, then the shell's Initialize.
    /// </summary>
    public class ShellTests : IDisposable
    {
        /// <summary>
        /// Matches the shell's private instance fields and methods for the reflection helpers.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "lanrafen-shell-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared configuration. Start overwrites its collections and expanded nodes, and Dispose
        /// resets those along with TextSize, which the style test changes.
        /// </summary>
        private readonly SnipItConfig _Config = new ConfigurationService().GetConfiguration();
        /// <summary>
        /// Codes recorded by ErrorLog. Tests end by asserting it is empty, since an error the shell
        /// handles through the exception service would otherwise go unseen.
        /// </summary>
        private readonly List<int> _Errors = new List<int>();
        private WorkItem _Root;
        private LanraFenShell _Shell;

        /// <summary>
        /// Records handled errors instead of showing them.
        /// </summary>
        private class ErrorLog : IExceptionService
        {
            public List<int> Codes;
            /// <summary>
            /// Keeps only the code, so assertions need no exception details; LogError records
            /// nothing.
            /// </summary>
            public void HandleException(Exception ex, int code) { Codes.Add(code); }
            public void LogError(Exception ex, int code, string message) { }
        }

        public void Dispose()
        {
            if (_Shell != null)
                _Shell.Dispose();
            if (_Root != null)
                _Root.Services.Get<IHotKeyService>().Dispose();
            _Config.TopLevelFolders = new StringCollection();
            _Config.ExpandedNodes = new StringCollection();
            _Config.TextSize = TextSize.Medium;
            // Checked first because the licence test never calls Start and so never creates the
            // directory.
            if (Directory.Exists(_Dir))
                Directory.Delete(_Dir, true);
        }

        /// <summary>
        /// Each file is named after its description, PreviewText repeats the content, and each
        /// snippet gets one tag so search can match on it.
        /// </summary>
        private static void WriteSnippet(string directory, string description, int order, string content, string category, string tag)
        {
            Directory.CreateDirectory(directory);
            Snippet snippet = new Snippet { Description = description, Order = order, Content = content, PreviewText = content, Category = category };
            snippet.Tags.Add(tag);
            using (FileStream stream = new FileStream(Path.Combine(directory, description + ".snip"), FileMode.Create))
            {
                new XmlSerializer(typeof(Snippet)).Serialize(stream, snippet);
            }
        }

        /// <summary>
        /// Collections "Work" (subfolder "Sql", snippets one/two) and "Home" (one snippet), in that
        /// order, "Work" saved as expanded; started as ShellApplication does.
        /// </summary>
        private void Start()
        {
            string work = Path.Combine(_Dir, "Work");
            WriteSnippet(work, "two", 2, "Dear [[NAME]]", "Text", "mail");
            WriteSnippet(work, "one", 1, "plain words", "Text", "memo");
            WriteSnippet(Path.Combine(work, "Sql"), "query", 0, "SELECT 1", "SQL", "db");
            WriteSnippet(Path.Combine(_Dir, "Home"), "list", 0, "milk", "Text", "shopping");
            // Home is listed second, and the tree shows collections in this order. ExpandedNodes
            // holds node names, so only Work opens.
            _Config.TopLevelFolders = new StringCollection { work, Path.Combine(_Dir, "Home") };
            _Config.ExpandedNodes = new StringCollection { "Work" };

            // Order matters: the services are added first so the shell and the Module can resolve
            // them when built, and the Module is loaded before the shell's Initialize.
            _Root = new WorkItem();
            _Root.Services.Add<IConfigurationService>(new ConfigurationService());
            _Root.Services.Add<IExceptionService>(new ErrorLog { Codes = _Errors });
            _Root.Services.Add<IHotKeyService>(new HotKeyService());
            _Root.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            _Root.Services.Add<IZipService>(new ZipService());
            _Root.Services.Add<IUIElementAdapterFactoryCatalog>(new UIElementAdapterFactoryCatalog());
            _Shell = _Root.Items.AddNew<LanraFenShell>("Shell");
            _Root.Items.AddNew<ServicesFileModule>().Load();
            _Shell.Initialize();
        }

        private TreeControl Tree
        {
            get { return (TreeControl)typeof(LanraFenShell).GetField("treeMain", Private).GetValue(_Shell); }
        }

        private object Field(string name)
        {
            return typeof(LanraFenShell).GetField(name, Private).GetValue(_Shell);
        }

        private void Call(string method, params object[] args)
        {
            typeof(LanraFenShell).GetMethod(method, Private).Invoke(_Shell, args);
        }

        private static List<string> Texts(NodeCollection nodes)
        {
            List<string> texts = new List<string>();
            foreach (Node node in nodes)
                texts.Add(node.Text);
            return texts;
        }

        [Fact]
        public void LoadingCollectionsFillsTheTreeInOrderWithTheSavedExpansion()
        {
            Start();

            Assert.Equal(new[] { "Work", "Home" }, Texts(Tree.Nodes));
            FolderNode work = (FolderNode)Tree.Nodes[0];
            // Within a folder the subfolder comes before the snippets, and the snippets follow
            // their Order, so "one" comes before "two".
            Assert.Equal(new[] { "Sql", "one", "two" }, Texts(work.Nodes));
            Assert.True(work.Expanded);
            Assert.False(Tree.Nodes[1].Expanded);
            SnipItNode two = (SnipItNode)work.Nodes[2];
            // Each snippet's Container points back at the tree node that shows it.
            Assert.Same(two, two.Snippet.Container);
            // A collection node's tooltip is its full directory path.
            Assert.Equal(_Config.TopLevelFolders[0], work.Tooltip);

            Snippet published = null;
            _Shell.SnippetSelected += (s, e) => published = e.Data;
            // Selecting a snippet node publishes SnippetSelected before the setter returns. The
            // snippet's content is also parsed for template fields: "Dear [[NAME]]" gives one key,
            // "[[NAME]]".
            Tree.SelectedNode = two;
            Assert.Same(two.Snippet, published);
            Assert.Equal(new[] { "[[NAME]]" }, new List<string>(_Shell.TemplateFields.Keys));
            Assert.Empty(_Errors);
        }

        [Fact]
        public void SearchFindsSnippetsByEachFieldInAGroupThatCloses()
        {
            Start();
            ToolStripTextBox search = (ToolStripTextBox)Field("txtSearch");
            ToolStripButton button = (ToolStripButton)Field("btnSearch");
            // The search changes the tree and the search box on the UI thread of the bar shown.
            _Shell.Show();
            int searchThread = 0;
            // Records which thread toggles the search box, to check that the search hands its
            // results back to the test's UI thread.
            search.EnabledChanged += delegate { searchThread = Thread.CurrentThread.ManagedThreadId; };

            // Terms with letters outside hex digits, so the snippet IDs never match them.
            string[][] cases = { new[] { "QUERY", "query" }, new[] { "milk", "list" }, new[] { "sql", "query" }, new[] { "memo", "one" } };
            // Each case pairs a term with the one snippet it must find. "QUERY" matches a
            // description regardless of case, "milk" the content, "sql" the category and "memo"
            // the tag.
            foreach (string[] c in cases)
            {
                search.Text = c[0];
                Call("btnSearch_Click", this, EventArgs.Empty);
                // The search disables the button while it runs. Pumping messages for up to 500 ×
                // 10 ms, about 5 s, lets it finish and enable the button again.
                for (int i = 0; i < 500 && !button.Enabled; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, searchThread);
                // Results appear as a new last root node titled with the term and holding snippet
                // nodes.
                SearchResultsNode results = (SearchResultsNode)Tree.Nodes[Tree.Nodes.Count - 1];
                Assert.Equal(c[0], results.Text);
                Assert.Equal(new[] { c[1] }, Texts(results.Nodes));
                Assert.IsType<SnipItNode>(results.Nodes[0]);

                Tree.SelectedNode = results;
                // Closing the selected results node removes it, leaving only the two collections
                // for the next case.
                Call("closeSearchResultMenuItem_Click", this, EventArgs.Empty);
                Assert.Equal(new[] { "Work", "Home" }, Texts(Tree.Nodes));
            }
            Assert.Empty(_Errors);
        }

        [Fact]
        public void FolderMoveDownAndUpReorderTheCollections()
        {
            Start();
            // Full paths, captured to check the saved collection order after each move.
            string work = _Config.TopLevelFolders[0], home = _Config.TopLevelFolders[1];
            // The first folder selection after start is swallowed by the shell.
            Tree.SelectedNode = Tree.Nodes[0];
            Tree.SelectedNode = Tree.Nodes[0];

            // Moving the first collection down swaps the configuration entries, the tree nodes and
            // the folder links. Work ends last, with no NextFolder and Home as its PreviousFolder.
            _Root.Commands["FolderMoveDown"].Execute();
            Assert.Equal(new[] { home, work }, new[] { _Config.TopLevelFolders[0], _Config.TopLevelFolders[1] });
            Assert.Equal(new[] { "Home", "Work" }, Texts(Tree.Nodes));
            FolderNode moved = (FolderNode)Tree.Nodes[1];
            Assert.Null(moved.Folder.NextFolder);
            Assert.Same(((FolderNode)Tree.Nodes[0]).Folder, moved.Folder.PreviousFolder);

            // Moving the node drops the selection, so the user selects it again.
            Tree.SelectedNode = moved;
            _Root.Commands["FolderMoveUp"].Execute();
            Assert.Equal(work, _Config.TopLevelFolders[0]);
            Assert.Equal(new[] { "Work", "Home" }, Texts(Tree.Nodes));
            Assert.Empty(_Errors);
        }

        [Fact]
        public void MoveSnippetDownMovesTheFirstSnippetOfAFolderWithoutSubfolders()
        {
            // A second Home snippet with Order 1, so "list" (Order 0) is first. Home has no
            // subfolders, so that snippet's node sits at index 0.
            WriteSnippet(Path.Combine(_Dir, "Home"), "later", 1, "eggs", "Text", "shopping");
            Start();
            FolderNode home = (FolderNode)Tree.Nodes[1];
            Snippet first = ((SnipItNode)home.Nodes[0]).Snippet;

            // Fired through the root's event topic, which reaches the shell's subscription. The
            // two snippets then swap places.
            _Root.EventTopics["MoveSnippetDown"].Fire(this, new EventArgs<Snippet>(first));

            Assert.Equal(new[] { "later", "list" }, Texts(home.Nodes));
            Assert.Empty(_Errors);
        }

        [Fact]
        public void DroppingASnippetOnAnotherFolderMovesItsFile()
        {
            Start();
            FolderNode work = (FolderNode)Tree.Nodes[0];
            FolderNode home = (FolderNode)Tree.Nodes[1];
            SnipItNode one = (SnipItNode)work.Nodes[1];
            Tree.SelectedNode = one;

            // The drag data carries the SnipItNode under the format name "SnipItPath". Calling the
            // drop handler with Home as the target moves the file into Home's directory.
            DataObject data = new DataObject();
            data.SetData("SnipItPath", one);
            Call("treeMain_NodeDragDrop", Tree, home, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move));

            Assert.False(File.Exists(Path.Combine(_Dir, "Work", "one.snip")));
            Assert.True(File.Exists(one.Snippet.FilePath));
            Assert.Equal(Path.Combine(_Dir, "Home"), Path.GetDirectoryName(one.Snippet.FilePath));
            home = (FolderNode)Tree.Nodes[1];
            // Home now lists "list" then "one", and Work keeps only Sql and "two".
            Assert.Equal(new[] { "list", "one" }, Texts(home.Nodes));
            Assert.Equal(new[] { "Sql", "two" }, Texts(((FolderNode)Tree.Nodes[0]).Nodes));
            Assert.Empty(_Errors);
        }

        [Fact]
        public void TextSizeAndStyleHandlersApplyToTheTree()
        {
            Start();
            SlidingTitleBar template = (SlidingTitleBar)Field("tbTemplate");

            // Text sizes map to point sizes (Largest 15, Larger 13, Smallest 8) applied to both
            // Font and GroupFont. Both the event topic and a direct call reach the handler.
            _Root.EventTopics["TextSizeChanged"].Fire(this, new EventArgs<TextSize>(TextSize.Largest));
            Assert.Equal(15f, Tree.Font.Size);
            Assert.Equal(15f, Tree.GroupFont.Size);
            _Shell.TextSizeChangedHandler(this, new EventArgs<TextSize>(TextSize.Smallest));
            Assert.Equal(8f, Tree.Font.Size);

            // The shell's Blue style maps to the tree's GroupOfficeLight and makes the template
            // title bold; ExplorerDark maps to Explorer with a regular title.
            _Root.EventTopics["StyleChanged"].Fire(this, new EventArgs<TreeControlStyles>(TreeControlStyles.Blue));
            Assert.Equal(Crownwood.DotNetMagic.Controls.TreeControlStyles.GroupOfficeLight, Tree.TreeControlStyle);
            Assert.True(template.TitleFont.Bold);
            // Changed in the configuration alone, without firing TextSizeChanged; Dispose sets it
            // back to Medium.
            _Config.TextSize = TextSize.Larger;
            _Shell.StyleChangedHandler(this, new EventArgs<TreeControlStyles>(TreeControlStyles.ExplorerDark));
            Assert.Equal(Crownwood.DotNetMagic.Controls.TreeControlStyles.Explorer, Tree.TreeControlStyle);
            Assert.False(template.TitleFont.Bold);
            // The style handler re-applies the configured text size.
            Assert.Equal(13f, Tree.Font.Size);
            Assert.Empty(_Errors);
        }

        [Fact]
        public void LicenceManagerReportsAKeyInvalid()
        {
            // The given key is reported Invalid, Valid is false and GetMessage returns the
            // invalid-key text. No work item or files are needed.
            LicenseMgr license = new LicenseMgr("LANRAFEN-1234-5678");

            Assert.Equal(LicenseStatus.Invalid, license.Status);
            Assert.False(license.Valid);
            Assert.Equal("The Current License Key is Invalid.", license.GetMessage());
        }
    }
}
