/*
 * Runs the clipboard history module against the real Windows clipboard, with a history limit of
 * two stored in a fresh temporary directory. The constructor registers the file snippet service
 * and the three clipboard menu sites, then adds the listener, all before the module loads, so the
 * folder published during loading is caught. Copy pumps the message loop until the new text
 * reaches the top of the folder. The tests then check the folder, its files and the listener's
 * count.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.File;
using LanraFen.Services.Interface;
using Xunit;
using ClipboardHistoryModule = LanraFen.Services.File.ClipboardHistory.Module;

namespace LanraFen.Tests
{
    /// <summary>
    /// The clipboard history module as the program joins it: built through the root work item with
    /// the file store, the shell's menu sites and a listener for its topics.
    /// </summary>
    public class ClipboardHistoryTests : IDisposable
    {
        /// <summary>
        /// Stands in for the shell: it keeps the folder the module publishes and counts clear
        /// requests, so a request the module does not send shows as an unchanged count.
        /// </summary>
        public class ShellListener
        {
            public Folder Folder;
            public int Cleared;

            [EventSubscription("AddClipboardFolder")]
            public void AddClipboardFolder(object sender, EventArgs<Folder> e)
            {
                Folder = e.Data;
            }

            [EventSubscription("ClearClipboardHistory")]
            public void ClearClipboardHistory(object sender, EventArgs e)
            {
                Cleared++;
            }
        }

        /// <summary>
        /// Unique per test instance, so runs never share history files; Dispose deletes it with
        /// everything in it.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "lanrafen-clip-" + Guid.NewGuid().ToString("N"));
        private readonly WorkItem _Root = TestRoot.Create();
        private readonly SnipItConfig _Config;
        private readonly ShellListener _Shell;

        public ClipboardHistoryTests()
        {
            _Config = _Root.Services.Get<IConfigurationService>().GetConfiguration();
            _Config.ShowClipboardHistory = true;
            // With a limit of 2, the third copy in the first test pushes "one" out of the history.
            _Config.ClipboardHistoryLimit = 2;
            _Config.ClipboardHistoryLocation = _Dir;
            _Root.Services.AddNew<FileSnippetService, IFileSnippetService>();
            _Root.UIExtensionSites.RegisterSite("ClipboardContextMenu", new ContextMenuStrip());
            _Root.UIExtensionSites.RegisterSite("ClipboardFolderContextMenu", new ContextMenuStrip());
            _Root.UIExtensionSites.RegisterSite("ClipboardMenu", new ToolStripMenuItem().DropDownItems);
            _Shell = _Root.Items.AddNew<ShellListener>();
            _Root.Items.AddNew<ClipboardHistoryModule>().Load();
        }

        /// <summary>
        /// Releases the root's hot key service and turns the history settings back off before
        /// removing the directory and every file left in it.
        /// </summary>
        public void Dispose()
        {
            _Root.Services.Get<IHotKeyService>().Dispose();
            _Config.ShowClipboardHistory = false;
            _Config.ClipboardHistoryLocation = null;
            Directory.Delete(_Dir, true);
        }

        private void Copy(string text)
        {
            Clipboard.SetText(text);
            Stopwatch watch = Stopwatch.StartNew();
            // Polls for up to five seconds, while DoEvents lets the clipboard change be handled on
            // this thread. On a timeout the loop just ends, and the asserts that follow report the
            // failure.
            while ((_Shell.Folder.Snippets.Count == 0 || _Shell.Folder.Snippets[0].Content != text) && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
        }

        [Fact]
        public void NewClipboardTextGoesOnTopAndTheLimitTrimsTheOldest()
        {
            Assert.NotNull(_Shell.Folder);
            Copy("one");
            Copy("two\nsecond line");
            Copy("three");

            // Newest first: "three", then the two-line clipping; "one" was trimmed by the limit.
            Assert.Equal(new[] { "three", "two\nsecond line" }, _Shell.Folder.Snippets.ConvertAll(s => s.Content).ToArray());
            // The description is the first line of the multi-line content.
            Assert.Equal("two", _Shell.Folder.Snippets[1].Description);
            // Trimming also removes the file, leaving one file per kept clipping.
            Assert.Equal(2, Directory.GetFiles(_Dir).Length);
            Assert.Same(_Shell.Folder.Snippets[1], _Shell.Folder.Snippets[0].NextSnippet);
        }

        [Fact]
        public void RecopyPutsTheSelectedClippingBackAndClearEmptiesTheFolderAndTellsTheShellOnlyWhileShown()
        {
            Copy("one");
            Copy("two");
            Snippet older = _Shell.Folder.Snippets[1];
            // The selection published here is the clipping that RecopyToClipboard acts on.
            _Root.EventTopics["ClipboardSnippetSelected"].Fire(this, new EventArgs<Snippet>(older));
            _Root.Commands["RecopyToClipboard"].Execute();
            Assert.Equal(older.Content, Clipboard.GetText());

            _Root.Commands["ClearClipboardHistory"].Execute();
            Assert.Empty(_Shell.Folder.Snippets);
            Assert.Empty(Directory.GetFiles(_Dir));
            Assert.Equal(1, _Shell.Cleared);

            // With the history off the files still go, but the shell, which shows no folder, is
            // not asked to empty it.
            Copy("three");
            // The flag is changed and then announced through AdvancedSettingsChanged before the
            // second clear.
            _Config.ShowClipboardHistory = false;
            _Root.EventTopics["AdvancedSettingsChanged"].Fire(this, EventArgs.Empty);
            _Root.Commands["ClearClipboardHistory"].Execute();
            Assert.Empty(Directory.GetFiles(_Dir));
            Assert.Equal(1, _Shell.Cleared);
        }
    }
}
