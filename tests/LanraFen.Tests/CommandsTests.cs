/*
 * Loads the file store and then the Commands module into a root work item over two temporary
 * collections: One, with a subfolder Sub, and Two. It uses real configuration, hot key and
 * settings services and an error log that every test expects to stay empty. The menus are plain
 * strips registered as sites before loading, so the commands add their items into them and the
 * tests find and click those items by text. The recorder is added before either module loads and
 * captures the published collections and the controller behind DetailShellActivated, which one
 * test reaches into by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services;
using LanraFen.Services.Interface;
using Xunit;

namespace LanraFen.Tests
{
    /// <summary>
    /// The commands as the program joins them: a root work item with the real services and the menus the
    /// shell registers, the file store and the Commands module built through it and
    /// loaded; the tests select through the event topics and click the menu items.
    /// </summary>
    public class CommandsTests : IDisposable
    {
        private WorkItem _Root = new WorkItem();
        /// <summary>
        /// Every test ends by asserting that Codes is empty, so any error reported through the
        /// exception service fails the test.
        /// </summary>
        private ErrorLog _Errors = new ErrorLog();
        /// <summary>
        /// A real hot key service, owned here and disposed in Dispose; HotKey drives its window
        /// procedure directly.
        /// </summary>
        private HotKeyService _HotKeys = new HotKeyService();
        private ContextMenuStrip _SnippetMenu = new ContextMenuStrip();
        private ContextMenuStrip _FolderMenu = new ContextMenuStrip();
        private ToolStripMenuItem _FileMenu = new ToolStripMenuItem("File");
        /// <summary>
        /// Unique per test instance; Dispose removes it with everything the tests wrote.
        /// </summary>
        private string _Dir = Path.Combine(Path.GetTempPath(), "lfcommands-" + Guid.NewGuid().ToString("N"));
        private SnipItConfig _Config;
        private Recorder _Recorder;
        private IFileSnippetService _Files;
        private Folder _First, _Second, _Sub;

        public CommandsTests()
        {
            // Creates One/Sub and Two, giving two collections where the first has a single child
            // folder.
            Directory.CreateDirectory(Path.Combine(_Dir, "One", "Sub"));
            Directory.CreateDirectory(Path.Combine(_Dir, "Two"));
            _Root.Services.Add<IConfigurationService>(new ConfigurationService());
            _Root.Services.Add<IExceptionService>(_Errors);
            _Root.Services.Add<IHotKeyService>(_HotKeys);
            _Root.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            _Config = _Root.Services.Get<IConfigurationService>().GetConfiguration();
            // Cleared first so that only the two temporary collections load, in the order One,
            // Two, which Folders[0] and Folders[1] rely on.
            _Config.TopLevelFolders.Clear();
            _Config.TopLevelFolders.Add(Path.Combine(_Dir, "One"));
            _Config.TopLevelFolders.Add(Path.Combine(_Dir, "Two"));
            _Config.HideLoadWarnings = true;

            // The sites the shell and DetailUI register before the commands load.
            _Root.UIExtensionSites.RegisterSite("SnippetContextMenu", _SnippetMenu);
            _Root.UIExtensionSites.RegisterSite("FolderContextMenu", _FolderMenu);
            _Root.UIExtensionSites.RegisterSite("SearchResultContextMenu", new ContextMenuStrip());
            // Registered as the site, this separator is where the module's File menu items land,
            // which is why Import Snippets is later found among the File menu's items.
            ToolStripSeparator beforeExit = new ToolStripSeparator();
            _FileMenu.DropDownItems.Add(beforeExit);
            _FileMenu.DropDownItems.Add(new ToolStripMenuItem("Exit"));
            _Root.UIExtensionSites.RegisterSite("FileMenuBeforeExit", beforeExit);

            // Added before the modules load, so it receives AddFoldersToTree while loading
            // happens.
            _Recorder = _Root.Items.AddNew<Recorder>();
            _Root.Items.AddNew<LanraFen.Services.File.Module>().Load();
            // The commands module loads after the file store; the store's service is fetched once
            // both are in.
            _Root.Items.AddNew<LanraFen.Commands.Module>().Load();
            _Files = _Root.Services.Get<IFileSnippetService>();
            _First = _Recorder.Folders[0];
            _Second = _Recorder.Folders[1];
            // Sub is the only child of One.
            _Sub = _First.ChildFolders[0];
        }

        public void Dispose()
        {
            // A copy of OpenForms is walked because disposing a form takes it out of that
            // collection; this also closes the queue preview that the queue test opens.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
            _HotKeys.Dispose();
            _Config.TopLevelFolders.Clear();
            if (Directory.Exists(_Dir))
                Directory.Delete(_Dir, true);
        }

        [Fact]
        public void TemplateExportWritesOneFilePerSnippetThroughTheTemplate()
        {
            Snippet plain = _First.CreateSnippet("plain");
            plain.Content = "total = $1;";
            plain.Notes = "a note";
            plain.Tags.AddRange(new[] { "c", "d" });
            plain.ReferenceUrl = "http://example.org/";
            Snippet rtf = _Sub.CreateSnippet("rich");
            rtf.FileVersion = 1;
            rtf.Content = @"{\rtf1\ansi Hello {\b bold} world\par}";
            // A description a file name can't hold is cleaned for the file, and the export goes on.
            _First.CreateSnippet("a/b: what?").Content = "odd";
            // Placeholders match regardless of case: [[description]] gives "plain" just as
            // [[Content]] gives the content, and Tags are joined with commas.
            _Config.ExportExtension = "md";
            _Config.ExportTemplate = "# [[description]]|[[Content]]|[[Notes]]|[[Tags]]|[[ReferenceUrl]]";

            // The handler asks for the target through a FolderBrowserDialog, then calls this.
            string target = Path.Combine(_Dir, "out");
            Directory.CreateDirectory(target);
            // Selecting a snippet and clicking Edit makes the controller publish
            // DetailShellActivated, so the recorder holds it for the reflective call that follows.
            Publish("SnippetSelected", plain);
            Click(_SnippetMenu, "Edit");
            _Recorder.Controller.GetType().GetMethod("_exportFolder", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(_Recorder.Controller, new object[] { _First, target });

            // Each placeholder is replaced as typed, so "$1" in the content is left alone.
            Assert.Equal("# plain|total = $1;|a note|c,d|http://example.org/", File.ReadAllText(Path.Combine(target, "plain.md")));
            // Subfolders become subdirectories of the target, and the RTF of a FileVersion 1
            // snippet is written as its plain text.
            string rich = File.ReadAllText(Path.Combine(target, "Sub", "rich.md"));
            Assert.StartsWith("# rich|Hello bold world", rich);
            Assert.DoesNotContain("rtf", rich);
            // The slash, colon and question mark are dropped from the file name, giving "ab
            // what.md", while the template still receives the description unchanged.
            Assert.StartsWith("# a/b: what?|odd|", File.ReadAllText(Path.Combine(target, "ab what.md")));
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void MoveUpAndDownSwapTheSnippetsInTheirFilesAndFollowTheSelection()
        {
            Snippet a = _First.CreateSnippet("a"), b = _First.CreateSnippet("b"), c = _First.CreateSnippet("c");
            a.ReferenceUrl = "http://example.org/";
            b.ReferenceUrl = "ftp://example.org/";

            // The reference item follows the selected snippet's URL: a has one and c has none.
            // Move Up is off for the first snippet, and Move Down is off for the last.
            Publish("SnippetSelected", a);
            Assert.True(Item(_SnippetMenu, "Go To Reference Url").Enabled);
            Assert.False(Item(_SnippetMenu, "Move Up").Enabled);
            Assert.True(Item(_SnippetMenu, "Move Down").Enabled);
            Publish("SnippetSelected", c);
            Assert.False(Item(_SnippetMenu, "Go To Reference Url").Enabled);
            Assert.True(Item(_SnippetMenu, "Move Up").Enabled);
            Assert.False(Item(_SnippetMenu, "Move Down").Enabled);

            // With c selected in a b c, Move Up swaps it with b.
            Click(_SnippetMenu, "Move Up");                  // a c b
            Assert.Same(c, a.NextSnippet);
            // a must be selected again before it can be moved.
            Publish("SnippetSelected", a);
            Click(_SnippetMenu, "Move Down");                // c a b
            Assert.Same(a, b.PreviousSnippet);
            Assert.Null(c.PreviousSnippet);

            // Reloading from disk shows that the new order is kept in the files, not only in the
            // objects.
            Folder reloaded = _Files.LoadFolderFromPath(_Files.GetFolderPath(_First));
            Assert.Equal(new[] { "c", "a", "b" }, reloaded.Snippets.Select(s => s.Description));
            Assert.Equal(new[] { "c", "a", "b" }, _First.Snippets.Select(s => s.Description));
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void FolderSelectionEnablesMovesImportExportAndPaste()
        {
            // First throws if the commands module added no Import Snippets item; with nothing
            // selected yet, the item starts disabled.
            ToolStripItem import = _FileMenu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Import Snippets");
            Assert.False(import.Enabled);

            // Text on the clipboard is what enables New from Clipboard below.
            Clipboard.SetText("some text");
            Publish("FolderSelected", _First);
            Assert.False(Item(_FolderMenu, "Move Up").Enabled);
            Assert.True(Item(_FolderMenu, "Move Down").Enabled);
            Assert.True(Item(_FolderMenu, "New from Clipboard").Enabled);
            Assert.True(import.Enabled);
            Assert.True(Item(_FolderMenu, "Export Snippets").Enabled);

            // Selecting a snippet turns import off again.
            Publish("SnippetSelected", _First.CreateSnippet("s"));
            Assert.False(import.Enabled);

            // Cleared, so New from Clipboard is off for Two.
            Clipboard.Clear();
            Publish("FolderSelected", _Second);
            Assert.True(Item(_FolderMenu, "Move Up").Enabled);
            Assert.False(Item(_FolderMenu, "Move Down").Enabled);
            Assert.False(Item(_FolderMenu, "New from Clipboard").Enabled);
            // A clipboard history snippet selection also leaves import off.
            Publish("ClipboardSnippetSelected", new Snippet());
            Assert.False(import.Enabled);

            // As One's only child, Sub can move in neither direction.
            Publish("FolderSelected", _Sub);
            Assert.False(Item(_FolderMenu, "Move Up").Enabled);
            Assert.False(Item(_FolderMenu, "Move Down").Enabled);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void DeleteAsksAndRemovesOrForgetsTheFolder()
        {
            // The paths are read before anything is deleted, while all three folders still
            // resolve.
            string one = _Files.GetFolderPath(_First), two = _Files.GetFolderPath(_Second), sub = _Files.GetFolderPath(_Sub);

            // Subfolder: OK/Cancel.
            Publish("FolderSelected", _Sub);
            // Answer replies to the message box with the given result, and the text it returns is
            // compared here as the dialog's title.
            Assert.Equal("Delete Subfolder", TestRoot.Answer(DialogResult.Cancel, () => Click(_FolderMenu, "Delete")));
            Assert.True(Directory.Exists(sub));
            Publish("FolderSelected", _Sub);               // every delete ends with the selection cleared
            TestRoot.Answer(DialogResult.OK, () => Click(_FolderMenu, "Delete"));
            Assert.False(Directory.Exists(sub));
            Assert.Empty(_First.ChildFolders);

            // Collection, "No": only dropped from the settings.
            Publish("FolderSelected", _Second);
            // A root collection asks Yes or No: No forgets it in the settings but keeps its
            // directory.
            Assert.Equal("Remove Root Folder", TestRoot.Answer(DialogResult.No, () => Click(_FolderMenu, "Delete")));
            Assert.True(Directory.Exists(two));
            Assert.DoesNotContain(two, _Config.TopLevelFolders.Cast<string>());
            Assert.True(_Second.WasRemoved);
            // Two was One's next sibling, so removing it clears that link.
            Assert.Null(_First.NextFolder);

            // Collection, "Yes": the directory goes too.
            Publish("FolderSelected", _First);
            TestRoot.Answer(DialogResult.Yes, () => Click(_FolderMenu, "Delete"));
            Assert.False(Directory.Exists(one));
            // Both collections are now gone from the settings.
            Assert.Empty(_Config.TopLevelFolders);
            Assert.True(_First.WasRemoved);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void QueueSnippetsStepsThroughTheFolderOnTheClipboard()
        {
            // Each snippet is saved so that it has a file before queueing.
            foreach (string text in new[] { "A", "B", "C" })
            {
                Snippet s = _First.CreateSnippet(text);
                s.Content = text;
                _Files.SaveSnippet(s);
            }
            // With this off, the preview form opens, which the assert below checks.
            _Config.HideQueuePreview = false;

            Publish("FolderSelected", _First);
            Click(_FolderMenu, "Queue Snippets");
            Assert.Equal("A", Clipboard.GetText());
            Assert.True(_First.Snippets[0].IsQueued);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is LanraFen.Commands.Services.QueuePreview && f.Visible);

            // The queue service registers Ctrl+Alt+V, C, 1, 2 in that order: ids 1 to 4.
            HotKey(4);
            Assert.Equal("B", Clipboard.GetText());
            // From B, the first step reaches C and the second stays on C, the last snippet.
            HotKey(4);
            HotKey(4);
            Assert.Equal("C", Clipboard.GetText());
            // Id 3 steps back to B and unmarks C as queued.
            HotKey(3);
            Assert.Equal("B", Clipboard.GetText());
            Assert.False(_First.Snippets[2].IsQueued);
            HotKey(1);                                       // paste B, queue C
            Assert.Equal("C", Clipboard.GetText());
            HotKey(1);                                       // paste C, end of the queue
            Assert.False(Clipboard.ContainsText());
            Assert.Empty(_Errors.Codes);
        }

        #region Helpers

        /// <summary>
        /// T is inferred from the argument, so the data goes out as EventArgs of that type with
        /// this test as the sender.
        /// </summary>
        private void Publish<T>(string topic, T data)
        {
            _Root.EventTopics[topic].Fire(this, new EventArgs<T>(data));
        }

        /// <summary>
        /// Single throws when no item, or more than one, has the text, so a renamed or doubled menu
        /// item fails the test here.
        /// </summary>
        private static ToolStripItem Item(ContextMenuStrip menu, string text)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        /// <summary>
        /// Clicks the item without the menu ever being shown.
        /// </summary>
        private static void Click(ContextMenuStrip menu, string text)
        {
            Item(menu, text).PerformClick();
        }

        /// <summary>WM_HOTKEY for the registration id, as the hot key service's window gets it.</summary>
        private void HotKey(int id)
        {
            // Builds the message with the registration id as wParam and a zero lParam, then passes
            // it by reflection to the non-public WndProc, so the registered handler runs on this
            // thread as if the key had been pressed.
            typeof(HotKeyService).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(_HotKeys, new object[] { Message.Create(_HotKeys.Handle, HotKeyService.WM_HOTKEY, (IntPtr)id, IntPtr.Zero) });
        }

        #endregion

        #region Test doubles

        /// <summary>Built in the root: keeps the loaded collections and the controller (sender of DetailShellActivated).</summary>
        public class Recorder
        {
            public List<Folder> Folders;
            /// <summary>
            /// Kept as object because it is only used through reflection.
            /// </summary>
            public object Controller;

            [EventSubscription("AddFoldersToTree")]
            public void OnFolders(object sender, EventArgs<List<Folder>> e)
            {
                Folders = e.Data;
            }

            [EventSubscription("DetailShellActivated")]
            public void OnEdit(object sender, EventArgs e)
            {
                Controller = sender;
            }
        }

        #endregion
    }
}
