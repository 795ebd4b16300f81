/*
 * Drives the Snippet Explorer end to end: the DetailUI module and then the file store are loaded
 * into a root work item over one temporary collection, One. The root has real configuration, hot
 * key and settings services and an error log that must stay empty. After GoHome the recorder holds
 * the DetailUI controller, whose work item gives the tests the shell and its views by smart part
 * id. Helpers find controls by name across those views, set their text, raise key presses and walk
 * the explorer's menu strip by item text. Each test acts as a user would, then checks the views,
 * the folder objects, the files and the stored settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.DetailUI;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services;
using LanraFen.Services.Interface;
using Xunit;

namespace LanraFen.Tests
{
    /// <summary>
    /// The Snippet Explorer as the program joins it: a root work item with the real services, the DetailUI
    /// module (which opens the Snippet Explorer) and then the file store loaded through it.
    /// The tests click the explorer's menus, type into its views and publish the topics the other
    /// parts publish.
    /// </summary>
    public class DetailUITests : IDisposable
    {
        private WorkItem _Root = new WorkItem();
        private ErrorLog _Errors = new ErrorLog();
        private HotKeyService _HotKeys = new HotKeyService();
        /// <summary>
        /// Unique per test instance; Dispose deletes it along with anything saved into it.
        /// </summary>
        private string _Dir = Path.Combine(Path.GetTempPath(), "lfdetailui-" + Guid.NewGuid().ToString("N"));
        private SnipItConfig _Config;
        private Recorder _Recorder;
        private IFileSnippetService _Files;
        /// <summary>
        /// The controller's work item, which holds the shell and the views the helpers look up.
        /// </summary>
        private WorkItem _Detail;
        private Folder _Folder;

        public DetailUITests()
        {
            // One empty collection directory, where every saved snippet lands.
            Directory.CreateDirectory(Path.Combine(_Dir, "One"));
            _Root.Services.Add<IConfigurationService>(new ConfigurationService());
            _Root.Services.Add<IExceptionService>(_Errors);
            _Root.Services.Add<IHotKeyService>(_HotKeys);
            _Root.Services.Add<IAdvancedSettingsProviderService>(new AdvancedSettingsProviderService());
            _Config = _Root.Services.Get<IConfigurationService>().GetConfiguration();
            _Config.TopLevelFolders.Clear();
            _Config.TopLevelFolders.Add(Path.Combine(_Dir, "One"));
            _Config.HideLoadWarnings = true;
            _Config.StartUpMinimized = false;

            // Added first, so it catches the folders, the controller, each created snippet and
            // each style from the modules' topics.
            _Recorder = _Root.Items.AddNew<Recorder>();
            // DetailUI is loaded before the file store, and _Folder is taken from what the store
            // published.
            _Root.Items.AddNew<LanraFen.DetailUI.Module>().Load();
            _Root.Items.AddNew<LanraFen.Services.File.Module>().Load();
            _Files = _Root.Services.Get<IFileSnippetService>();
            _Folder = _Recorder.Folders[0];
            // By the end of GoHome the recorder holds the controller, caught from DeselectAll,
            // whose work item the next line keeps.
            _Root.Commands["GoHome"].Execute();
            _Detail = _Recorder.Controller.WorkItem;
        }

        public void Dispose()
        {
            // A copy of OpenForms is disposed, since disposing removes a form from that
            // collection; this closes the explorer between tests.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
            _HotKeys.Dispose();
            _Config.TopLevelFolders.Clear();
            // The hot key test stores a setting, and since configuration is read back from
            // storage, both lists are cleared so nothing carries over to the next test.
            _Config.HotKeys.Clear();
            if (Directory.Exists(_Dir))
                Directory.Delete(_Dir, true);
        }

        [Fact]
        public void SaveWritesTheNewSnippetInTheSelectedFolderAndCancelReloadsIt()
        {
            // Selecting the folder gives New Snippet its target. Setting the text of each box
            // raises TextChanged, and the assert below shows that this turns Save on.
            Publish("FolderSelected", _Folder);
            Click("&File", "New Snippet");
            Type("txtDescription", "greeting");
            Type("txtContent", "Console.WriteLine(\"hi\");");
            Type("txtTags", "cs, demo");
            Assert.True(Item("&File", "&Save Snippet").Enabled);
            Click("&File", "&Save Snippet");

            // Single checks that there is exactly one snippet and returns it; that snippet must be
            // the one SnippetCreated carried.
            Snippet saved = Assert.Single(_Folder.Snippets);
            Assert.Same(saved, _Recorder.Created);
            Assert.Equal(Path.Combine(_Dir, "One"), Path.GetDirectoryName(_Files.GetFilePath(saved)));
            Snippet onDisk = _Files.LoadFolderFromPath(Path.Combine(_Dir, "One")).Snippets.Single();
            Assert.Equal("greeting", onDisk.Description);
            Assert.Equal("Console.WriteLine(\"hi\");", onDisk.Content);
            // A newly saved snippet is written as FileVersion 2.
            Assert.Equal(2, onDisk.FileVersion);
            // The tags typed as "cs, demo" are split at the comma and trimmed.
            Assert.Equal(new[] { "cs", "demo" }, onDisk.Tags);
            Assert.False(Item("&File", "&Save Snippet").Enabled);

            // An edit of the saved snippet enables Save and Cancel; Cancel puts the saved text back.
            Type("txtContent", "changed");
            Assert.True(Item("&File", "Cancel Edit").Enabled);
            Click("&File", "Cancel Edit");
            Assert.Equal("Console.WriteLine(\"hi\");", Content.ContentText);
            Assert.Equal("greeting", Content.SelectedSnippet.Description);
            Assert.False(Item("&File", "&Save Snippet").Enabled);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void DeleteRemovesTheFileAndRelinksTheNeighbours()
        {
            // Three snippets are saved in the order a, b, c and linked through their Next and
            // Previous references.
            Snippet a = Saved("a"), b = Saved("b"), c = Saved("c");
            string path = _Files.GetFilePath(b);

            Publish("SnippetSelected", b);
            // Cancel leaves the file in place; b is selected again before the second try.
            Assert.Equal("Delete Snippet Confirmation", TestRoot.Answer(DialogResult.Cancel, () => Click("&File", "Delete Snippet")));
            Assert.True(File.Exists(path));
            Publish("SnippetSelected", b);
            TestRoot.Answer(DialogResult.OK, () => Click("&File", "Delete Snippet"));

            Assert.False(File.Exists(path));
            // b's neighbours now point at each other, and the folder list keeps their order.
            Assert.Same(c, a.NextSnippet);
            Assert.Same(a, c.PreviousSnippet);
            Assert.Equal(new[] { a, c }, _Folder.Snippets);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void AHotKeyTypedInDetailsIsRegisteredStoredAndClearedAgain()
        {
            Snippet snippet = Saved("keyed");
            Publish("SnippetSelected", snippet);
            // Press raises only KeyDown, and that is enough for the box to take Ctrl+Alt+K.
            Press("txtHotKey", Keys.K | Keys.Control | Keys.Alt);
            Click("&File", "&Save Snippet");

            // The hot key service takes its own ModifierKeys flags, and Control and Alt here match
            // the keys pressed above.
            LanraFen.Services.Interface.ModifierKeys modifiers = LanraFen.Services.Interface.ModifierKeys.Control | LanraFen.Services.Interface.ModifierKeys.Alt;
            Assert.True(_HotKeys.IsHotKeyRegistered(modifiers, Keys.K));
            // One stored setting ties the key to the snippet's file path.
            HotKeySetting setting = Assert.Single(_Config.HotKeys);
            Assert.Equal(_Files.GetFilePath(snippet), setting.SnippetPath);
            Assert.Equal(Keys.K, setting.HotKeyKey);

            // Selected again, the box shows the stored key; Back clears it, and Save deregisters it.
            Publish("SnippetSelected", snippet);
            // The stored key is read back through the details view.
            Assert.Equal(Keys.K, Details.HotKeySetting.HotKeyKey);
            // Back clears the box, and the following Save removes both the registration and the
            // stored setting.
            Press("txtHotKey", Keys.Back);
            Click("&File", "&Save Snippet");
            Assert.False(_HotKeys.IsHotKeyRegistered(modifiers, Keys.K));
            Assert.Empty(_Config.HotKeys);

            // A clipboard snippet shows no hotkey and its details cannot be edited.
            Publish("ClipboardSnippetSelected", new Snippet());
            Assert.False(Find<TextBox>("txtHotKey").Enabled);
            Assert.True(Find<TextBox>("txtTags").ReadOnly);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void PastedTextRtfAndHtmlBecomeNewSnippetsWithThatContent()
        {
            Publish("FolderSelected", _Folder);
            // PasteSnippet turns the clipboard text into a new, unsaved snippet in the selected
            // folder.
            Clipboard.SetText("pasted text");
            _Root.Commands["PasteSnippet"].Execute();
            Assert.Equal("pasted text", Content.ContentText);
            Type("txtDescription", "from clipboard");
            Click("&File", "&Save Snippet");
            Assert.Equal("pasted text", _Folder.Snippets.Single().Content);

            DataObject rtf = new DataObject();
            // The RTF is dropped into the folder and shown as plain text; TrimEnd allows for
            // trailing whitespace left by the conversion.
            rtf.SetData(DataFormats.Rtf, @"{\rtf1\ansi Hello {\b bold} world\par}");
            _Root.EventTopics["TextDragDropped"].Fire(this, new SnippetEventArgs(rtf, null, _Folder));
            Assert.Equal("Hello bold world", Content.ContentText.TrimEnd());

            string html = "<html><body><!--StartFragment--><b>x &lt; y</b><!--EndFragment--></body></html>";
            // In this CF_HTML header every offset is written as ten digits, so the header's length
            // does not depend on the numbers filled in.
            string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\nSourceURL:http://example.org/page\r\n";
            // Formatting with zeros therefore gives the real length, 140 here: 13 for the version
            // line, 22, 20, 26 and 24 for the four offset lines and 35 for the source URL line.
            int headerLength = string.Format(header, 0, 0, 0, 0).Length;
            // Offsets count from the start of the whole string. "<b>" sits 32 characters into the
            // HTML, so StartFragment is 172, and the fragment "<b>x &lt; y</b>" is 15 characters
            // long, so EndFragment is 187.
            int start = headerLength + html.IndexOf("<b>"), end = headerLength + html.IndexOf("<!--EndFragment");
            DataObject cfHtml = new DataObject();
            // StartHTML is the header length, because the HTML follows the header directly;
            // EndHTML adds the HTML's 79 characters, giving 219.
            cfHtml.SetData(DataFormats.Html, string.Format(header, headerLength, headerLength + html.Length, start, end) + html);
            // The dropped RTF is an unsaved new snippet: the next drop asks to discard it.
            Assert.Equal("Warning, Unsaved Changes", TestRoot.Answer(DialogResult.Yes,
                () => _Root.EventTopics["TextDragDropped"].Fire(this, new SnippetEventArgs(cfHtml, null, _Folder))));
            // Only the text between the fragment offsets is kept, still as HTML, and the SourceURL
            // line becomes the reference URL.
            Assert.Equal("<b>x &lt; y</b>", Content.ContentText);
            Assert.Equal("http://example.org/page", Details.ReferenceUrl);

            // Answering No keeps the unsaved snippet as it is.
            Type("txtDescription", "kept");
            TestRoot.Answer(DialogResult.No, () => _Root.Commands["PasteSnippet"].Execute());
            Assert.Equal("<b>x &lt; y</b>", Content.ContentText);
            // The combo still shows the typed description, so nothing was replaced.
            Assert.Equal("kept", Find<ComboBox>("txtDescription").Text);

            // A snippet dragged from the tree is copied; content from before FileVersion 2 is RTF.
            Snippet old = new Snippet { Description = "old", FileVersion = 1, Content = @"{\rtf1\ansi Hello {\b bold} world\par}" };
            // SnipItPath data holds a node for the snippet; the Yes answers the unsaved-changes
            // prompt for the HTML snippet that is still open.
            DataObject dragged = new DataObject();
            dragged.SetData("SnipItPath", new LanraFen.UI.Controls.SnipItNode(old));
            TestRoot.Answer(DialogResult.Yes, () => _Root.EventTopics["TextDragDropped"].Fire(this, new SnippetEventArgs(dragged, null, _Folder)));
            Assert.Equal("Hello bold world", Content.ContentText.TrimEnd());
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void StyleAndTextSizeChoicesAreSavedAndPublished()
        {
            // Each click walks the Options submenus by item text.
            Click("&Options", "Style", "Office 2003 - Light");
            Click("&Options", "Text Size", "Smallest");

            // A fresh ConfigurationService reads back what was stored, showing that the choices
            // were saved and not only held in memory.
            SnipItConfig stored = new ConfigurationService().GetConfiguration();
            Assert.Equal(TreeControlStyles.Office2003_Light, stored.Style);
            Assert.Equal(TextSize.Smallest, stored.TextSize);
            // StyleChanged carried the new style to the recorder.
            Assert.Equal(TreeControlStyles.Office2003_Light, _Recorder.Style);
            // The chosen style is checked, and Navigator no longer is.
            Assert.True(((ToolStripMenuItem)Item("&Options", "Style", "Office 2003 - Light")).Checked);
            Assert.False(((ToolStripMenuItem)Item("&Options", "Style", "Navigator")).Checked);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void SavingASnippetWhoseDescriptionIsInTheRecentListLeavesEditModeAndPutsItFirst()
        {
            Snippet first = Saved("first");
            Saved("second");
            Publish("SnippetSelected", first);
            // Changing the tags puts the saved snippet back into edit mode before it is saved
            // again.
            Type("txtTags", "changed");
            Click("&File", "&Save Snippet");
            Assert.False(Item("&File", "&Save Snippet").Enabled);
            Assert.False(Item("&File", "Cancel Edit").Enabled);
            // Exactly two entries, with "first" in front: the description moved up instead of
            // being added a second time.
            Assert.Equal(new object[] { "first", "second" }, Find<ComboBox>("txtDescription").Items.Cast<object>());
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void HomeFromTheMenuShowsTheCollectionCount()
        {
            // The selected collection holds no snippets, giving "0 Items".
            Publish("FolderSelected", _Folder);
            Assert.Equal("0 Items", Shell.StatusMessage);
            // Home counts the collections instead, here the single configured one, with the
            // singular "Item".
            Click("&File", "Home");
            Assert.Equal("1 Item", Shell.StatusMessage);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void ASnipplrSnippetShowsTheCategoryOfItsLanguageId()
        {
            // The snippet sits in a subfolder of a folder named Published Snippets, and its
            // Category is a language id.
            Snippet snippet = new Folder { Name = "Published Snippets" }.CreateSubfolder("csharp").CreateSnippet("Hello");
            snippet.Category = "csharp";
            Publish("SnipplrSnippetSelected", snippet);
            // The id "csharp" is shown as its display name, C#.
            Assert.Equal("C#", Content.Category);
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void SelectingAnotherSnippetRebuildsTheBreadCrumbAndDisposesTheOldCrumbs()
        {
            Snippet a = Saved("a"), b = Saved("b");
            Publish("SnippetSelected", a);
            FlowLayoutPanel crumbs = Find<FlowLayoutPanel>("flowPanel");
            Control[] old = crumbs.Controls.Cast<Control>().ToArray();
            // The crumbs are the collection name, a separator and the snippet's description.
            Assert.Equal(new[] { "One", ">", "a" }, old.Select(c => c.Text));

            Publish("SnippetSelected", b);
            Assert.Equal(new[] { "One", ">", "b" }, crumbs.Controls.Cast<Control>().Select(c => c.Text));
            // Every old crumb control is disposed, not just removed from the panel.
            Assert.All(old, c => Assert.True(c.IsDisposed));
            Assert.Empty(_Errors.Codes);
        }

        [Fact]
        public void ANewSubfolderNameThatIsTakenCanBeTypedAgain()
        {
            // A subfolder named Sub already exists, so that name is taken.
            _Folder.CreateSubfolder("Sub");
            Publish("FolderSelected", _Folder);
            // Views come from the controller's work item by smart part id.
            FolderView view = _Detail.SmartParts.Get<FolderView>("FolderViewID");
            ListView list = (ListView)view.Controls.Find("folderListView", true)[0];

            // The New Subfolder button adds a placeholder in edit; Enter in the edit box ends it.
            typeof(FolderView).GetMethod("btnSubFolder_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { this, EventArgs.Empty });
            EndLabelEdit(list, "Sub");
            // The taken name adds no second directory, and the edit box is still open for another
            // name.
            Assert.Single(Directory.GetDirectories(Path.Combine(_Dir, "One")));
            EndLabelEdit(list, "Fresh");
            // The second name is accepted and created as a directory under One.
            Assert.True(Directory.Exists(Path.Combine(_Dir, "One", "Fresh")));
            Assert.Empty(_Errors.Codes);
        }

        #region Helpers

        /// <summary>
        /// Each view is looked up in the DetailUI work item on every access and used through its
        /// interface.
        /// </summary>
        private ISnippetContent Content
        {
            get { return _Detail.SmartParts.Get<SnippetContent>("ContentViewID"); }
        }

        private IDetailShell Shell
        {
            get { return _Detail.SmartParts.Get<DetailShell>("DetailShell"); }
        }

        private ISnippetDetails Details
        {
            get { return _Detail.SmartParts.Get<SnippetDetails>("DetailViewID"); }
        }

        /// <summary>
        /// A snippet saved in the folder through New Snippet and Save.
        /// </summary>
        private Snippet Saved(string description)
        {
            // Selecting the folder first gives New Snippet its target, and the returned snippet is
            // the one SnippetCreated carried.
            Publish("FolderSelected", _Folder);
            Click("&File", "New Snippet");
            Type("txtDescription", description);
            Type("txtContent", description + " body");
            Click("&File", "&Save Snippet");
            return _Recorder.Created;
        }

        private void Publish<T>(string topic, T data)
        {
            _Root.EventTopics[topic].Fire(this, new EventArgs<T>(data));
        }

        /// <summary>
        /// A control of the Snippet Explorer (the shell with its views) by name.
        /// </summary>
        private T Find<T>(string name) where T : Control
        {
            // Searches the shell first, then the workspace and the content and detail views; the
            // first match wins, and a wrong T throws InvalidCastException.
            foreach (string id in new[] { "DetailShell", "DetailWorkspaceID", "ContentViewID", "DetailViewID" })
            {
                Control[] found = _Detail.SmartParts.Get<Control>(id).Controls.Find(name, true);
                if (found.Length > 0)
                    return (T)found[0];
            }
            // None of the four parts has a control of that name.
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Types into a text box or combo as the user does: the text changes.
        /// </summary>
        private void Type(string name, string text)
        {
            // Setting Text raises TextChanged, the same as a user's edit.
            Find<Control>(name).Text = text;
        }

        private void Press(string name, Keys keys)
        {
            Press(Find<Control>(name), keys);
        }

        private static void Press(Control control, Keys keys)
        {
            // OnKeyDown is protected, so it is invoked by reflection; this raises only KeyDown,
            // with no KeyPress or KeyUp.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// Types the label into the list's open edit box (Mono's, inside its item control) and
        /// presses Enter.
        /// </summary>
        private static void EndLabelEdit(ListView list, string label)
        {
            BindingFlags inner = BindingFlags.Instance | BindingFlags.NonPublic;
            // These field names belong to the runtime's ListView internals, so a different
            // ListView implementation makes GetField return null here.
            object items = typeof(ListView).GetField("item_control", inner).GetValue(list);
            TextBox box = (TextBox)items.GetType().GetField("edit_text_box", inner).GetValue(items);
            box.Text = label;
            // Return ends the edit with the label set above.
            Press(box, Keys.Return);
        }

        /// <summary>
        /// A menu item of the explorer's menu strip, by the texts along its path.
        /// </summary>
        private ToolStripItem Item(params string[] path)
        {
            // The menu strip is a direct child of the DetailShell control, and First throws if
            // there is none.
            MenuStrip menu = (MenuStrip)_Detail.SmartParts.Get<Control>("DetailShell").Controls.Cast<Control>().First(c => c is MenuStrip);
            // Texts include the & mnemonic markers, as in "&File", and Single throws on a missing
            // or doubled entry at any level.
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == path[0]);
            foreach (string text in path.Skip(1))
                item = ((ToolStripMenuItem)item).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text);
            return item;
        }

        private void Click(params string[] path)
        {
            Item(path).PerformClick();
        }

        #endregion

        #region Test doubles

        /// <summary>
        /// Built in the root work item: keeps the loaded collections, the DetailUI controller (the
        /// publisher of DeselectAll), the last created snippet and the last published style.
        /// </summary>
        public class Recorder
        {
            public List<Folder> Folders;
            /// <summary>
            /// Typed as ModuleController, so the cast in OnDeselect throws if DeselectAll comes
            /// from another sender.
            /// </summary>
            public ModuleController Controller;
            public Snippet Created;
            public TreeControlStyles Style;

            [EventSubscription("AddFoldersToTree")]
            public void OnFolders(object sender, EventArgs<List<Folder>> e)
            {
                Folders = e.Data;
            }

            [EventSubscription("DeselectAll")]
            public void OnDeselect(object sender, EventArgs e)
            {
                Controller = (ModuleController)sender;
            }

            [EventSubscription("SnippetCreated")]
            public void OnCreated(object sender, EventArgs<Snippet> e)
            {
                Created = e.Data;
            }

            [EventSubscription("StyleChanged")]
            public void OnStyle(object sender, EventArgs<TreeControlStyles> e)
            {
                Style = e.Data;
            }
        }

        #endregion
    }
}
