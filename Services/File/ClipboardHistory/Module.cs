/*
 * Records clipboard text as snippets in a history folder and feeds that folder to the shell. Load
 * reads the settings, makes sure the history directory exists, loads it through the file snippet
 * service, adds the menu items and starts a polling timer. Each tick compares the clipboard text
 * with _LastText and hands new text to _AddClipping, which puts it first, trims the folder and
 * saves the new order. The settings-changed, selection and command handlers share _Folder, _Shown,
 * _SelectedSnippet and _LastText, and all of them run on the UI thread.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Interface;
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.Services.File.ClipboardHistory
{
    /// <summary>
    /// Keeps the clipboard history: a folder of snippets in ClipboardHistoryLocation, newest first,
    /// trimmed to ClipboardHistoryLimit. While ShowClipboardHistory is on, a timer on the UI thread
    /// puts each new clipboard text at the top and the shell shows the folder.
    /// </summary>
    public class Module : ModuleInit
    {
        #region Fields
        private WorkItem _rootWorkItem;
        private IConfigurationService _ConfigurationService;
        private IExceptionService _ExceptionService;
        private IFileSnippetService _FileSnippetService;

        /// <summary>
        /// The loaded history folder; index 0 is the newest clipping, and ReorderFolder keeps Order
        /// in step with the list position.
        /// </summary>
        private Folder _Folder;
        /// <summary>
        /// Set only by the ClipboardSnippetSelected event and read by the recopy command; it stays
        /// null until a clipboard snippet has been selected.
        /// </summary>
        private Snippet _SelectedSnippet;
        // The last clipboard text seen, so a clipping is recorded once.
        private string _LastText;
        /// <summary>
        /// Whether the shell has been told to show the folder, so add and remove events are raised
        /// only when the state changes.
        /// </summary>
        private bool _Shown;
        private Timer _Timer;
        #endregion

        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        #region Publications
        [EventPublication(EventTopicNames.AddClipboardFolder, PublicationScope.Global)]
        public event EventHandler<EventArgs<Folder>> AddClipboardFolder;

        [EventPublication(EventTopicNames.RemoveClipboardFolder, PublicationScope.Global)]
        public event EventHandler RemoveClipboardFolder;

        [EventPublication(EventTopicNames.ClearClipboardHistory, PublicationScope.Global)]
        public event EventHandler ClearClipboardHistory;
        #endregion

        #region Methods
        public override void Load()
        {
            // Fetched before the try so the catch can report a failure in any later step.
            _ExceptionService = _rootWorkItem.Services.Get<IExceptionService>();
            try
            {
                _ConfigurationService = _rootWorkItem.Services.Get<IConfigurationService>();
                _FileSnippetService = _rootWorkItem.Services.Get<IFileSnippetService>();

                SnipItConfig config = _ConfigurationService.GetConfiguration();
                string location = config.ClipboardHistoryLocation;
                if (string.IsNullOrEmpty(location))
                    location = Constants.SnippetConfigFolder + "ClipboardHistory";
                // LoadFolderFromPath throws for a missing directory, so the directory is created
                // first, including on first run.
                Directory.CreateDirectory(location);
                _Folder = _FileSnippetService.LoadFolderFromPath(location);
                // Seeding _LastText with the newest clipping keeps the first tick from recording
                // the same clipboard text again after a restart.
                if (_Folder.Snippets.Count > 0)
                    _LastText = _Folder.Snippets[0].Content;

                _AddMenuItems();
                _ShowFolder(config.ShowClipboardHistory);

                // A Windows Forms timer raises Tick on the UI thread, which the Clipboard calls
                // need; every 500 ms it polls the clipboard.
                _Timer = new Timer();
                _Timer.Interval = 500;
                _Timer.Tick += new EventHandler(Timer_Tick);
                _Timer.Start();
                base.Load();
            }
            catch (Exception ex)
            {
                _ExceptionService.HandleException(ex, 30100);
            }
        }

        private void _AddMenuItems()
        {
            ToolStripMenuItem copyItem = new ToolStripMenuItem("Copy To Clipboard");
            _rootWorkItem.UIExtensionSites["ClipboardContextMenu"].Add(copyItem);
            _rootWorkItem.Commands["RecopyToClipboard"].AddInvoker(copyItem, "Click");

            ToolStripMenuItem clearItem = new ToolStripMenuItem("Clear Clipboard History");
            _rootWorkItem.UIExtensionSites["ClipboardFolderContextMenu"].Add(clearItem);
            _rootWorkItem.Commands["ClearClipboardHistory"].AddInvoker(clearItem, "Click");

            // A second item for the same command, this time in the clipboard menu, so the history
            // can be cleared from either place.
            ToolStripMenuItem clearMenuItem = new ToolStripMenuItem("Clear Clipboard History");
            _rootWorkItem.UIExtensionSites["ClipboardMenu"].Add(clearMenuItem);
            _rootWorkItem.Commands["ClearClipboardHistory"].AddInvoker(clearMenuItem, "Click");
        }

        /// <summary>
        /// Asks the shell to show or hide the folder when that differs from what it shows.
        /// </summary>
        private void _ShowFolder(bool show)
        {
            if (show && !_Shown && AddClipboardFolder != null)
                AddClipboardFolder(this, new EventArgs<Folder>(_Folder));
            else if (!show && _Shown && RemoveClipboardFolder != null)
                RemoveClipboardFolder(this, EventArgs.Empty);
            // Set even when no one subscribed to the event, so the next call compares against the
            // requested state.
            _Shown = show;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The setting is read on every tick, so turning history off pauses recording while
                // the timer keeps running.
                if (!_ConfigurationService.GetConfiguration().ShowClipboardHistory || !Clipboard.ContainsText())
                    return;
                string text = Clipboard.GetText();
                if (text == _LastText)
                    return;
                _LastText = text;
                _AddClipping(text);
            }
            catch (Exception ex)
            {
                // Stopping the timer keeps a lasting failure from showing an error every half
                // second; nothing here starts it again.
                _Timer.Stop();
                _ExceptionService.HandleException(ex, 30101);
            }
        }

        /// <summary>
        /// Puts the text at the top of the folder as a snippet described by its first line, then
        /// drops the oldest clippings past the limit.
        /// </summary>
        private void _AddClipping(string text)
        {
            // Only the first line becomes the description, trimmed twice so a trailing '\r' goes
            // too: "  foo()\r\nbar" gives "foo()". Whitespace-only text gives an empty string and
            // the name "Clipping".
            string description = text.Trim().Split('\n')[0].Trim();
            if (description.Length > 40)
                description = description.Substring(0, 40);
            Snippet snippet = _Folder.CreateSnippet(description.Length > 0 ? description : "Clipping");
            if (snippet == null)
                return;
            snippet.Content = text;
            snippet.PreviewText = text;
            // Taking the snippet out wherever CreateSnippet put it and inserting it at 0 makes it
            // the newest entry.
            _Folder.Snippets.Remove(snippet);
            _Folder.Snippets.Insert(0, snippet);

            int limit = _ConfigurationService.GetConfiguration().ClipboardHistoryLimit;
            // The loop ends because DeleteSnippet removes the snippet from its folder's list. With
            // a limit of 20 and 21 snippets, one pass deletes the last entry; a limit of 0 or less
            // keeps everything.
            while (limit > 0 && _Folder.Snippets.Count > limit)
            {
                Snippet oldest = _Folder.Snippets[_Folder.Snippets.Count - 1];
                _FileSnippetService.DeleteSnippet(oldest);
                // DeleteSnippet leaves the SnippetRemoved event to its caller, so it is raised
                // here.
                oldest.OnSnippetRemoved();
            }
            // Renumbers Order from the list position and saves every snippet; this also writes the
            // new clipping, which gets its file path at this point.
            _FileSnippetService.ReorderFolder(_Folder);
            _Folder.OnSnippetInserted();
        }
        #endregion

        #region Handlers
        [EventSubscription(EventTopicNames.ClipboardSnippetSelected, Thread = ThreadOption.UserInterface)]
        public void ClipboardSnippetSelected(object sender, EventArgs<Snippet> e)
        {
            _SelectedSnippet = e.Data;
        }

        [EventSubscription(EventTopicNames.AdvancedSettingsChanged, Thread = ThreadOption.UserInterface)]
        public void AdvancedSettingsChanged(object sender, EventArgs e)
        {
            try
            {
                _ShowFolder(_ConfigurationService.GetConfiguration().ShowClipboardHistory);
            }
            catch (Exception ex)
            {
                _ExceptionService.HandleException(ex, 30102);
            }
        }

        /// <summary>
        /// Puts the clipboard snippet last selected back on the clipboard, without recording it again.
        /// </summary>
        [CommandHandler("RecopyToClipboard")]
        public void RecopyToClipboardHandler(object sender, EventArgs e)
        {
            try
            {
                if (_SelectedSnippet == null)
                    return;
                Clipboard.SetDataObject(_FileSnippetService.ConvertToDataObject(_SelectedSnippet), true);
                // The data object can carry automatic comments ahead of the content, so the text
                // is read back from the clipboard; storing exactly that text keeps the next tick
                // from recording it as a new clipping.
                _LastText = Clipboard.GetText();
            }
            catch (Exception ex)
            {
                _ExceptionService.HandleException(ex, 30103);
            }
        }

        /// <summary>
        /// Deletes every clipping and its file and, while the folder is shown, tells the shell to
        /// empty the folder's node.
        /// </summary>
        [CommandHandler("ClearClipboardHistory")]
        public void ClearClipboardHistoryHandler(object sender, EventArgs e)
        {
            try
            {
                // The array copy is needed because DeleteSnippet removes each snippet from
                // _Folder.Snippets during the loop.
                foreach (Snippet snippet in _Folder.Snippets.ToArray())
                    _FileSnippetService.DeleteSnippet(snippet);
                if (_Shown && ClearClipboardHistory != null)
                    ClearClipboardHistory(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                _ExceptionService.HandleException(ex, 30104);
            }
        }
        #endregion
    }
}
