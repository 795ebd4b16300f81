/*
 * Exercises the snippet file store end to end against real files in a fresh temp directory. Each
 * test writes XML-serialized snippets into collection folders and lists those folders in the
 * shared configuration. It then builds a root work item, loads the file Module through it and
 * reads the folder list the Module publishes. The shared configuration object is reset in the
 * constructor and again in Dispose, so tests don't see each other's collections or hot keys. Store
 * is resolved from the root services, so it works only after LoadThroughModule has set _Root.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.FileProvider;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services;
using LanraFen.Services.Interface;
using Xunit;
using ServicesFileModule = LanraFen.Services.File.Module;

namespace LanraFen.Tests
{
    /// <summary>
    /// The snippet file store as the program joins it: a root work item with the root
    /// services, its Module built through it and its AddFoldersToTree publication.
    /// </summary>
    public class FileStoreTests : IDisposable
    {
        /// <summary>
        /// Hears the module's AddFoldersToTree publication, as the shell does.
        /// </summary>
        public class TreeListener
        {
            /// <summary>
            /// Stays null until the publication arrives, so the listener has to be added to the
            /// root work item before the Module's Load runs.
            /// </summary>
            public List<Folder> Folders;

            /// <summary>
            /// The topic string must match the Module's publication exactly; the event broker wires
            /// this method when the listener is created through the work item's Items.AddNew.
            /// </summary>
            [EventSubscription("AddFoldersToTree")]
            public void AddFoldersToTree(object sender, EventArgs<List<Folder>> e)
            {
                Folders = e.Data;
            }
        }

        /// <summary>
        /// Posts a raw WM_HOTKEY message to the hot key service's window, so the test can drive the
        /// key-press path without real key presses.
        /// </summary>
        [DllImport("user32")]
        private static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// A unique directory per test instance, so repeated runs never share snippet files;
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "lanrafen-store-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The tests change this object in place, and the store's later loads see those changes, as
        /// the missing-collection test shows. Every test must therefore leave it reset.
        /// </summary>
        private readonly SnipItConfig _Config = new ConfigurationService().GetConfiguration();
        private WorkItem _Root;

        public FileStoreTests()
        {
            // Each test starts with no collections, no saved hot keys and load warnings shown,
            // whatever earlier tests or saved settings left behind.
            _Config.TopLevelFolders = new StringCollection();
            _Config.HotKeys.Clear();
            _Config.HideLoadWarnings = false;
        }

        public void Dispose()
        {
            // Releases the hot keys registered during loading; _Root is still null if a test
            // failed before LoadThroughModule built it.
            if (_Root != null)
                _Root.Services.Get<IHotKeyService>().Dispose();
            _Config.TopLevelFolders = new StringCollection();
            _Config.HotKeys.Clear();
            Directory.Delete(_Dir, true);
        }

        /// <summary>
        /// Writes one snippet as the XML the store reads and returns its path. Content is the
        /// description plus " text", so later assertions can recognise it.
        /// </summary>
        private string WriteSnippet(string directory, string file, string description, int order)
        {
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, file);
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new XmlSerializer(typeof(Snippet)).Serialize(stream, new Snippet { Description = description, Order = order, Content = description + " text" });
            }
            return path;
        }

        /// <summary>
        /// Collections "Alpha" (snippets two/one and a subfolder "Sub") and "Beta" (empty), loaded
        /// by the file store's Module; returns the published folders.
        /// </summary>
        private List<Folder> LoadThroughModule()
        {
            string alpha = Path.Combine(_Dir, "Alpha");
            // b.snip is written before a.snip, so the expected order "one, two" cannot come from
            // the order the files were created.
            WriteSnippet(alpha, "b.snip", "two", 2);
            WriteSnippet(alpha, "a.snip", "one", 1);
            WriteSnippet(Path.Combine(alpha, "Sub"), "c.snip", "three", 0);
            Directory.CreateDirectory(Path.Combine(_Dir, "Beta"));
            // Alpha is listed before Beta, and the published folder list follows this
            // configuration order.
            _Config.TopLevelFolders.Add(alpha);
            _Config.TopLevelFolders.Add(Path.Combine(_Dir, "Beta"));

            _Root = TestRoot.Create();
            // The listener is built before Load, so its subscription already exists when the
            // Module publishes.
            TreeListener tree = _Root.Items.AddNew<TreeListener>();
            // The folders are read right after Load returns, so this relies on the publication
            // reaching the listener during Load.
            _Root.Items.AddNew<ServicesFileModule>().Load();
            return tree.Folders;
        }

        /// <summary>
        /// Resolved from the root services on every use; valid only after LoadThroughModule.
        /// </summary>
        private IFileSnippetService Store
        {
            get { return _Root.Services.Get<IFileSnippetService>(); }
        }

        [Fact]
        public void CollectionsLoadInOrderWithTheirLinks()
        {
            List<Folder> folders = LoadThroughModule();

            // Collections come in configuration order and are linked both ways. Alpha's snippets
            // sort by Order (1, then 2), get the same Next/Previous links and point back at Alpha
            // through ParentFolder.
            Assert.Equal(new[] { "Alpha", "Beta" }, folders.ConvertAll(f => f.Name));
            Folder alpha = folders[0];
            Assert.Same(folders[1], alpha.NextFolder);
            Assert.Same(alpha, folders[1].PreviousFolder);
            Assert.Equal(new[] { "one", "two" }, alpha.Snippets.ConvertAll(s => s.Description));
            Assert.Same(alpha.Snippets[1], alpha.Snippets[0].NextSnippet);
            Assert.Same(alpha.Snippets[0], alpha.Snippets[1].PreviousSnippet);
            Assert.Same(alpha, alpha.Snippets[0].ParentFolder);
            // The Sub directory becomes a child folder holding c.snip, with Parent pointing back
            // at Alpha.
            Assert.Equal("three", alpha.ChildFolders[0].Snippets[0].Description);
            Assert.Same(alpha, alpha.ChildFolders[0].Parent);
            // The store maps a top-level folder back to the exact path it was configured with.
            Assert.Equal(_Config.TopLevelFolders[0], Store.GetFolderPath(alpha));
            // Loading the Module also registers a "Categories" provider with the advanced settings
            // service.
            Assert.NotNull(_Root.Services.Get<IAdvancedSettingsProviderService>().GetProvider("Categories"));
        }

        [Fact]
        public void SavedHotKeyIsBoundToItsSnippetAndFiresWithIt()
        {
            // The setting names only the path of a.snip and is added before loading. Load must
            // find the snippet at that path and attach it to the setting.
            _Config.HotKeys.Add(new HotKeySetting { HotKeyModifiers = ModifierKeys.Control | ModifierKeys.Alt, HotKeyKey = Keys.Q, SnippetPath = Path.Combine(_Dir, "Alpha", "a.snip") });
            Snippet one = LoadThroughModule()[0].Snippets[0];

            Assert.Same(one, _Config.HotKeys[0].Snippet);
            HotKeyService hotKeys = (HotKeyService)_Root.Services.Get<IHotKeyService>();
            Assert.True(hotKeys.IsHotKeyRegistered(ModifierKeys.Control | ModifierKeys.Alt, Keys.Q));

            KeyPressedEventArgs pressed = null;
            hotKeys.KeyPressed += (s, e) => pressed = e;
            // WM_HOTKEY carries the modifiers in the low word of lParam and the virtual key in the
            // high word. Keys.Q is 81, so the high word gives 81 << 16 = 5308416, plus the
            // modifier bits.
            int lParam = ((int)Keys.Q << 16) | (int)(ModifierKeys.Control | ModifierKeys.Alt);
            Assert.True(PostMessage(hotKeys.Handle, HotKeyService.WM_HOTKEY, IntPtr.Zero, new IntPtr(lParam)));
            // PostMessage only queues the message, so this pumps the queue for up to 50 × 10 ms,
            // about half a second, until the handler has run.
            for (int i = 0; i < 50 && pressed == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.NotNull(pressed);
            // The event carries the very snippet the key was bound to during loading.
            Assert.Same(one, pressed.Snippet);
        }

        [Fact]
        public void SaveRenameMoveReorderAndDeleteChangeTheFiles()
        {
            Folder alpha = LoadThroughModule()[0];
            Folder sub = alpha.ChildFolders[0];

            // CreateSnippet writes a file at once. The description "New: one?" becomes the file
            // name "New one.snip", as the path asserted after the move shows, so ':' and '?' are
            // dropped.
            Snippet created = alpha.CreateSnippet("New: one?");
            Assert.True(File.Exists(created.FilePath));
            created.Content = "saved text";
            Store.SaveSnippet(created);
            // Reading back from disk shows SaveSnippet wrote the new content, not just the
            // in-memory object.
            Assert.Equal("saved text", Store.GetSnippet<Snippet>(created.FilePath).Content);

            bool renamed = false;
            sub.FolderRenamed += (s, e) => renamed = true;
            // Renaming moves the directory, updates the file paths of snippets already loaded
            // under it and raises FolderRenamed.
            Store.RenameFolder(sub, "Renamed");
            Assert.True(renamed);
            Assert.Equal("Renamed", sub.Name);
            Assert.True(File.Exists(Path.Combine(_Dir, "Alpha", "Renamed", "c.snip")));
            Assert.Equal(Path.Combine(_Dir, "Alpha", "Renamed", "c.snip"), sub.Snippets[0].FilePath);

            // Moving to index 0 of sub puts the snippet first and renumbers the rest on disk:
            // c.snip, previously Order 0, is written back with Order 1.
            Store.MoveSnippet(created, sub, 0);
            Assert.False(File.Exists(Path.Combine(_Dir, "Alpha", "New one.snip")));
            Assert.Same(created, sub.Snippets[0]);
            Assert.Equal(Path.Combine(_Dir, "Alpha", "Renamed", "New one.snip"), created.FilePath);
            Assert.Equal(1, Store.GetSnippet<Snippet>(sub.Snippets[1].FilePath).Order);

            // The list is reversed in memory and ReorderFolder persists that order. RefreshFolder
            // then reloads into the same Folder instance, and "two, one" survives.
            alpha.Snippets.Reverse();
            Store.ReorderFolder(alpha);
            Assert.Same(Store.RefreshFolder(alpha), alpha);
            Assert.Equal(new[] { "two", "one" }, alpha.Snippets.ConvertAll(s => s.Description));

            Snippet two = alpha.Snippets[0];
            // Deleting removes the file, takes the snippet out of the list and relinks its
            // neighbours, so the new first snippet has no PreviousSnippet.
            Store.DeleteSnippet(two);
            Assert.False(File.Exists(two.FilePath));
            Assert.DoesNotContain(two, alpha.Snippets);
            Assert.Null(alpha.Snippets[0].PreviousSnippet);

            sub = alpha.ChildFolders[0];
            bool removed = false;
            sub.FolderRemoved += (s, e) => removed = true;
            // Deleting a folder removes its directory recursively, raises FolderRemoved and drops
            // it from the parent's ChildFolders.
            Store.DeleteFolder(sub);
            Assert.True(removed);
            Assert.False(Directory.Exists(Path.Combine(_Dir, "Alpha", "Renamed")));
            Assert.Empty(alpha.ChildFolders);
        }

        [Fact]
        public void AFolderCopiedIntoItselfOrItsSubfolderIsCopiedOnce()
        {
            Folder alpha = LoadThroughModule()[0];
            Folder sub = alpha.ChildFolders[0];
            string subPath = Path.Combine(_Dir, "Alpha", "Sub");

            // Copying Sub into itself gives Sub/Sub holding only c.snip. The copy is taken once
            // and does not recurse into the directory it is creating.
            Store.CopyFolder(sub, sub);
            Assert.Equal(new[] { Path.Combine(subPath, "Sub", "c.snip") }, Directory.GetFiles(Path.Combine(subPath, "Sub"), "*", SearchOption.AllDirectories));

            // Alpha copied into its own subfolder lands at Sub/Alpha. It holds Alpha as it stood
            // at that moment, including the Sub/Sub made above, but no Sub/Alpha inside itself:
            // four files in all.
            Store.CopyFolder(alpha, sub);
            string copy = Path.Combine(subPath, "Alpha");
            string[] files = Directory.GetFiles(copy, "*", SearchOption.AllDirectories);
            // Sorted because Directory.GetFiles promises no order. Relative names come from
            // stripping the copy root and one separator.
            Array.Sort(files);
            Assert.Equal(new[] { "a.snip", "b.snip", Path.Combine("Sub", "c.snip"), Path.Combine("Sub", "Sub", "c.snip") }, Array.ConvertAll(files, f => f.Substring(copy.Length + 1)));
        }

        [Fact]
        public void LibraryExportImportsAgain()
        {
            List<Folder> folders = LoadThroughModule();
            string library = Path.Combine(_Dir, "alpha.snips");

            // CreateLibrary packs Alpha and its subfolder into one .snips file. Importing it into
            // Beta adds those snippets and subfolders, while Beta keeps its own name.
            Store.CreateLibrary(folders[0], library);
            Store.ImportLibrary(library, folders[1]);
            // Reloads Beta from disk so the assertions see the imported files.
            Folder beta = Store.RefreshFolder(folders[1]);

            Assert.Equal(new[] { "one", "two" }, beta.Snippets.ConvertAll(s => s.Description));
            Assert.Equal("three", beta.ChildFolders[0].Snippets[0].Description);
            Assert.Equal("Beta", beta.Name);
        }

        [Fact]
        public void DataObjectHasPlainTextRtfWhenFormattedAndAutoComments()
        {
            Snippet one = LoadThroughModule()[0].Snippets[0];
            DataObject plain = Store.ConvertToDataObject(one);
            Assert.Equal("one text", plain.GetData(DataFormats.Text));
            // Plain content puts only text on the data object, with no RTF format.
            Assert.False(plain.GetDataPresent(DataFormats.Rtf));

            // A FileVersion 1 snippet with RTF content offers RTF. Passing true asks for
            // unformatted output, which gives only the text extracted from the RTF, "Hello bold
            // end".
            Snippet rtf = new Snippet { FileVersion = 1, Content = @"{\rtf1\ansi Hello {\b bold} end}" };
            Assert.True(Store.ConvertToDataObject(rtf).GetDataPresent(DataFormats.Rtf));
            DataObject unformatted = Store.ConvertToDataObject(rtf, true);
            Assert.False(unformatted.GetDataPresent(DataFormats.Rtf));
            Assert.Equal("Hello bold end", ((string)unformatted.GetData(DataFormats.Text)).Trim());

            // With AutoCommentID on, the ID is prefixed in the comment form of the category: a
            // "//" line for C#, an HTML comment for HTML. DisableAutoComments on the snippet
            // suppresses it. The finally block restores the shared setting even if an assertion
            // fails.
            _Config.AutoCommentID = true;
            try
            {
                one.Category = "C#";
                Assert.Equal("// Snippet ID: " + one.ID + Environment.NewLine + "one text", Store.ConvertToDataObject(one, true).GetData(DataFormats.Text));
                one.Category = "HTML";
                Assert.StartsWith("<!-- Snippet ID: " + one.ID + " -->", (string)Store.ConvertToDataObject(one).GetData(DataFormats.Text));
                one.DisableAutoComments = true;
                Assert.Equal("one text", Store.ConvertToDataObject(one).GetData(DataFormats.Text));
            }
            finally
            {
                _Config.AutoCommentID = false;
            }
        }

        [Fact]
        public void MissingCollectionGivesTheLoadWarningUnlessHidden()
        {
            LoadThroughModule();
            // A missing directory is inserted between Alpha and Beta after the first load;
            // reloading skips it and links Alpha straight to Beta.
            _Config.TopLevelFolders.Insert(1, Path.Combine(_Dir, "Gone"));

            List<Folder> folders;
            // Returns true when a collection failed to load and warnings are shown; with
            // HideLoadWarnings set, the same failure returns false.
            Assert.True(Store.LoadSnippetsFromConfig(out folders));
            Assert.Equal(new[] { "Alpha", "Beta" }, folders.ConvertAll(f => f.Name));
            Assert.Same(folders[1], folders[0].NextFolder);

            _Config.HideLoadWarnings = true;
            Assert.False(Store.LoadSnippetsFromConfig(out folders));
        }
    }
}
