/*
 * Hosts the docked side-bar window of the snippet tool. It shows a tree of snippet folders, a
 * clipboard-history group, a Snipplr group and search-result groups, plus a sliding panel for
 * filling in [[...]] placeholders. The constructor registers the context menus as UI extension
 * sites and registers the form as the ISnippetTemplateProvider service. Initialize must run
 * afterwards to fetch the configuration and exception services, hook the global hot key and apply
 * the saved configuration. Event-broker subscriptions rebuild or reorder tree nodes when other
 * modules publish changes, while tree selection, drag-drop and toolbar clicks publish topics back
 * out. The shared config object is changed in place by many handlers and saved through the
 * configuration service on docking, expansion, ordering and closing.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;

using LogicNP.ShellObjects;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.MVC;

using LanraFen.Infrastructure.Interface;
using LanraFen.Infrastructure.Interface.Services;
using Thread = System.Threading.Thread;
using DockingEdges = LanraFen.Services.Interface.DockingEdges;
using TreeControlStyles = LanraFen.Services.Interface.TreeControlStyles;

using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.UI.Controls;
using LanraFen.Infrastructure.Shell;
using LanraFen.Infrastructure.Shell.Constants;
#endregion
namespace LanraFen.UI
{
    public class LanraFenShell : Form, ISnippetTemplateProvider
    {
        /// <summary>
        /// Both service fields are filled by Initialize from the work item's services. Before that
        /// they stay null unless something assigns the public properties.
        /// </summary>
        private IConfigurationService _ConfigurationService;
        private IExceptionService _ExceptionService;
        /// <summary>
        /// Root work item passed to the constructor; every service lookup, command execution and
        /// extension-site registration in this class goes through it.
        /// </summary>
        private WorkItem WorkItem;
        private bool showHelpOnLoad;
        /// <summary>
        /// Configuration loaded in Initialize, or lazily when the bar is shown. Handlers change its
        /// properties in place (dock side, display index, folder order, expanded paths) and then
        /// pass the same object back to SaveConfiguration.
        /// </summary>
        private SnipItConfig config;
        /// <summary>
        /// Folder that the export and import commands act on, kept current by the FolderSelected
        /// subscription in SelectedFolderChanged.
        /// </summary>
        private Folder _SelectedFolder;
        /// <summary>
        /// Screen count last seen. SystemEvents_DisplaySettingsChanging compares it with the live
        /// count and reacts only when the two differ.
        /// </summary>
        private int NumberOfDisplays;
        private bool isDocked;
        /// <summary>
        /// Counts the extra Initialize attempts made while a required service is still missing.
        /// </summary>
        private int initializeTries;
        /// <summary>
        /// Group node of the latest search. Older result groups stay in the tree until closed from
        /// their context menu; this field only tracks the newest one, which Search fills.
        /// </summary>
        private SearchResultsNode SearchResults;
        /// <summary>
        /// Set when btnClose_Click disposes the app bar, so that showing the bar again builds a new
        /// ShellAppBar instead of reusing the disposed one.
        /// </summary>
        private bool wasAppBarDisposed;
        /// <summary>
        /// Time of the last hot-key paste. It starts at DateTime.MinValue so the first hot key
        /// always passes the one-second repeat check in hotkeySvc_KeyPressed.
        /// </summary>
        private DateTime LastSnippetUsed = DateTime.MinValue;
        private bool enableRemoval = true;
        /// <summary>
        /// Flow panel for the template labels and text boxes. frmMain_Load docks it inside
        /// tbTemplate's panel, and the ConfigureTemplate methods clear and refill its controls.
        /// </summary>
        private FlowLayoutPanel _TemplatePanel = new FlowLayoutPanel();

        /// <summary>
        /// Runs before Initialize, so only the work item is available here. InitializeComponent
        /// must run first because the registrations below refer to menu fields it creates.
        /// </summary>
        public LanraFenShell([ServiceDependency] WorkItem rootWorkItem)
        {
            try
            {
                WorkItem = rootWorkItem;
                InitializeComponent();

                // The adapter factory is added to the catalog before any site is registered, so
                // the catalog already has it when the AppBarContextMenuStrip menus below are
                // registered as sites.
                IUIElementAdapterFactoryCatalog catalog = WorkItem.Services.Get<IUIElementAdapterFactoryCatalog>();
                catalog.RegisterFactory(new AppBarContextMenuStripAdapterFactory());

                // Each menu is registered under a fixed site name. Other modules add items to
                // these menus by name, so renaming a site here breaks them.
                WorkItem.UIExtensionSites.RegisterSite("SnippetContextMenu", this.nodeContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("FolderContextMenu", this.folderTreeContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("ClipboardContextMenu", this.clipboardContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("ClipboardFolderContextMenu", this.clipboardFolderContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("SearchResultContextMenu", this.resultContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("SnipplrContextMenu", this.snipplrContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("SnipplrSearchResultContextMenu", this.snipplrSearchResultContextMenu);
                WorkItem.UIExtensionSites.RegisterSite("SnipplrFolderContextMenu", this.snipplrFolderContextMenu);

                // Exposes TemplateValues as a service. hotkeySvc_KeyPressed reads the placeholder
                // values back through this registration rather than through the field.
                WorkItem.Services.Add<ISnippetTemplateProvider>(this);

                // Static SystemEvents handlers keep a reference to this form for the life of the
                // process. DisplaySettingsChanging drives the monitor-count check and
                // SessionEnding closes the form when Windows logs off.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanging += new EventHandler(SystemEvents_DisplaySettingsChanging);
                Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
                // Baseline for the display-count comparison made whenever display settings change.
                NumberOfDisplays = Screen.AllScreens.Length;
            }
            catch (Exception ex)
            {
                // ExceptionService may still be null at this point because Initialize has not yet
                // fetched it, so a new service instance is created just to report the constructor
                // failure.
                if (ExceptionService == null)
                {
                    ExceptionService = new LanraFen.Services.ExceptionService();
                }
                ExceptionService.HandleException(ex, 10020);
            }
        }

        /// <summary>
        /// Closes the application when the windows session ends
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            // Routes a Windows session end through the same path as the Exit command, so the form
            // closes and FormClosing saves the configuration.
            try
            {
                ExitHandler(sender, new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10070);
            }
        }

        #region Events
        /// <summary>
        /// Event published when a node has been selected
        /// </summary>
        [EventPublication(EventTopicNames.SnippetSelected, PublicationScope.Global)]
        public event EventHandler<EventArgs<Snippet>> SnippetSelected;

        /// <summary>
        /// Event published when a clipboard snippet has been selected
        /// </summary>
        [EventPublication(EventTopicNames.ClipboardSnippetSelected, PublicationScope.Global)]
        public event EventHandler<EventArgs<Snippet>> ClipboardSnippetSelected;

        /// <summary>
        /// Event published when a Snipplr snippet has been selected.
        /// </summary>
        [EventPublication(EventTopicNames.SnipplrSnippetSelected, PublicationScope.Global)]
        public event EventHandler<EventArgs<Snippet>> SnipplrSnippetSelected;

        /// <summary>
        /// Event published when a folder has been selected
        /// </summary>
        [EventPublication(EventTopicNames.FolderSelected, PublicationScope.Global)]
        public event EventHandler<EventArgs<Folder>> FolderSelected;

        /// <summary>
        /// Event publish when the application is closing
        /// </summary>
        [EventPublication(EventTopicNames.ApplicationClosing, PublicationScope.Global)]
        public event EventHandler ApplicationClosing;

        /// <summary>
        /// Event publish when the detail shell should be activated
        /// </summary>
        [EventPublication(EventTopicNames.DetailShellActivated, PublicationScope.Global)]
        public event EventHandler ActivateDetailShell;

        /// <summary>
        /// Event published when text appears in the drag and drop surface
        /// </summary>
        [EventPublication(EventTopicNames.TextDragDropped, PublicationScope.Global)]
        public event EventHandler<SnippetEventArgs> TextDragDropped;

        /// <summary>
        /// Event published when the side of the screen on which the application is docked changes
        /// </summary>
        [EventPublication(EventTopicNames.DockChanged, PublicationScope.Global)]
        public event EventHandler<EventArgs<DockingEdges>> DockSideChanged;

        /// <summary>
        /// Event handler for number of display changed
        /// </summary>
        [EventPublication(EventTopicNames.NumDisplaysChanged, PublicationScope.Global)]
        public event EventHandler NumDisplaysChanged;

        /// <summary>
        /// Event published when Advanced Settings have been changed on a snippet type
        /// </summary>
        [EventPublication(EventTopicNames.AdvancedSettingsChanged, PublicationScope.Global)]
        public event EventHandler AdvancedSettingsChanged;

        #endregion
        #region Event Subscriptions

        /// <summary>
        /// Replaces the whole Snipplr group each time the Snipplr folder becomes ready. Any group
        /// already shown is removed first, so repeated ready events never leave two Snipplr roots
        /// in the tree.
        /// </summary>
        [EventSubscription(EventTopicNames.SnipplrReady, Thread = ThreadOption.UserInterface)]
        public void SnipplrReady(object sender, EventArgs<Folder> e)
        {
            try
            {
                //Remove Snipplr Tree If Already Being Displayed
                if (this.treeMain.Nodes.Contains(SnipplrRoot))
                {
                    this.treeMain.Nodes.Remove(SnipplrRoot);
                }                

                //Re-Build snipplr tree
                SnipplrRoot = new SnipplrFolderNode(e.Data);
                // The root uses the Snipplr folder menu, and buildSnipplrNodes gives every nested
                // folder and snippet its own Snipplr menu.
                SnipplrRoot.ContextMenuStrip = this.snipplrFolderContextMenu;
                SnipplrRoot.Image = LanraFen.Infrastructure.Shell.Properties.Resources.Website;
                this.buildSnipplrNodes(SnipplrRoot);

                //Insert Snipplr Tree
                IConfigurationService csvc = WorkItem.Services.Get<IConfigurationService>();
                // The clipboard-history group sits at index 0 when it is shown, so the Snipplr
                // group goes directly below it. For example, with clipboard history on, the tree
                // reads Clipboard, Snipplr, then the collections.
                int insertIndex = 0;
                if (csvc.GetConfiguration().ShowClipboardHistory)
                    insertIndex = 1;
                this.treeMain.Nodes.Insert(insertIndex, this.SnipplrRoot);

                //And expand/collapse node if necessary.
                this.CheckAndExpandNodes(SnipplrRoot);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10000);
            }
        }

        /// <summary>
        /// Event handler for AddFoldersToTree event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.AddFoldersToTree, Thread = ThreadOption.UserInterface)]
        public void AddFoldersToTree(object sender, EventArgs<List<Folder>> e)
        {
            // Rebuilds the whole tree from the given top-level folders. Nodes.Clear also drops the
            // clipboard, Snipplr and search groups, so those must be published again afterwards.
            // Folders are added in list order, which is the order FolderMoveUp and FolderMoveDown
            // later change.
            try
            {
                IFileSnippetService fsSvc = WorkItem.Services.Get<IFileSnippetService>();
                this.treeMain.Nodes.Clear();
                foreach (Folder folder in e.Data)
                {
                    FolderNode fNode = _ProcessFolder(folder);
                    fNode.Tooltip = fsSvc.GetFolderPath(folder);
                    this.treeMain.Nodes.Add(fNode);
                    CheckAndExpandNodes(fNode);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10001);
            }
        }

        /// <summary>
        /// Event handler for AddSnippetCollection event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.AddSnippetCollection, Thread = ThreadOption.UserInterface)]
        public void AddSnippetCollection(object sender, EventArgs<Folder> e)
        {
            try
            {
                if (this.treeMain.Nodes.Count > 0)
                {
                    // The new collection is linked into the PreviousFolder/NextFolder chain after
                    // the folder of the last visible top-level node. If that node is not a
                    // FolderNode (for example a search group), no link is made.
                    FolderNode lastNode = this.treeMain.Nodes[this.treeMain.Nodes.LastVisibleIndex] as FolderNode;
                    if (lastNode != null && lastNode.Folder != null)
                    {
                        lastNode.Folder.NextFolder = e.Data;
                        e.Data.PreviousFolder = lastNode.Folder;
                    }
                }

                IFileSnippetService fsSvc = WorkItem.Services.Get<IFileSnippetService>();
                // _ProcessFolder builds the node and all its descendants recursively; the tooltip
                // is then set to the folder's path from the file service.
                FolderNode fNode = _ProcessFolder(e.Data);
                fNode.Tooltip = fsSvc.GetFolderPath(e.Data);
                this.treeMain.Nodes.Add(fNode);
                CheckAndExpandNodes(fNode);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10002);
            }
        }

        /// <summary>
        /// Event handler for DeleteFolder event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.DeleteFolder, Thread = ThreadOption.UserInterface)]
        public void DeleteFolder(object sender, EventArgs<Folder> e)
        {
            try
            {
                // The folder's Container holds the tree node built for it. If it is not a
                // FolderNode, the cast gives null and the resulting exception goes to
                // HandleException with code 10003.
                FolderNode fNode = e.Data.Container as FolderNode;
                fNode.Remove();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10003);
            }
        }

        /// <summary>
        /// Event handler for DeselectAll event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.DeselectAll, Thread = ThreadOption.UserInterface)]
        public void DeselectAllHandler(object sender, EventArgs e)
        {
            try
            {
                // Clears the tree selection without publishing anything; the selection handler
                // publishes only when a node is selected.
                this.treeMain.DeselectAll();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10004);
            }
        }

        /// <summary>
        /// Event handler for FolderSelected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.FolderSelected, Thread = ThreadOption.UserInterface)]
        public void SelectedFolderChanged(object sender, EventArgs<Folder> e)
        {
            try
            {
                // This class also publishes FolderSelected, so its own publications reach this
                // handler and keep SelectedFolder current.
                this.SelectedFolder = e.Data;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10005);
            }
        }


        /// <summary>
        /// Event Handler for Snippet Created
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.SnippetCreated, Thread = ThreadOption.UserInterface)]
        public void SnippetCreated(object sender, EventArgs<Snippet> e)
        {
            try
            {
                // The new node is appended after the folder's existing children and then selected,
                // which runs treeMain_AfterSelectionChanged. _IsInEditMode is cleared afterwards,
                // so that selection can still be suppressed while editing.
                FolderNode fNode = e.Data.ParentFolder.Container as FolderNode;
                if (fNode != null)
                {
                    SnipItNode snipNode = new SnipItNode(e.Data);
                    snipNode.ContextMenuStrip = this.nodeContextMenu;
                    fNode.Nodes.Add(snipNode);
                    snipNode.Select();
                }
                _IsInEditMode = false;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10006);
            }
        }

        /// <summary>
        /// Event handler for Snippet Edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.SnippetEdited, Thread = ThreadOption.UserInterface)]
        public void SnippetEdited(object sender, EventArgs e)
        {
            try
            {
                // While this flag is set, treeMain_AfterSelectionChanged publishes no selection
                // topics, so clicking around the tree does not replace the snippet being edited.
                // Creating, selecting through the broker, double-clicking or pressing More clears
                // it.
                _IsInEditMode = true;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10007);
            }
        }

        /// <summary>
        /// Handler for snippet Change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.SnippetSelected, Thread = ThreadOption.UserInterface)]
        public void SnippetChanged(object sender, EventArgs<Snippet> e)
        {
            // Runs for every SnippetSelected publication, including this form's own. If the tree's
            // selected node is not the published snippet (for example, the choice was made in
            // another view), the tree selection is cleared so it does not point at a different
            // snippet.
            try
            {
                _IsInEditMode = false;
                SnipItNode snipNode = this.treeMain.SelectedNode as SnipItNode;
                if (snipNode == null || snipNode.Snippet != e.Data)
                {
                    this.treeMain.DeselectAll();
                }
                // Rebuilds the template panel for the published snippet even when the tree was
                // just deselected, so the panel always follows the last selected snippet.
                ConfigureTemplateSnippet(e.Data);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10008);
            }
        }

        /// <summary>
        /// Handler for folder change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.FolderSelected, Thread = ThreadOption.UserInterface)]
        public void FolderChanged(object sender, EventArgs<Folder> e)
        {
            try
            {
                // Any folder selection swaps the template panel back to the prompt label before
                // comparing the tree selection with the published folder.
                ConfigureTemplateMsgNonSnippet();
                FolderNode fNode = this.treeMain.SelectedNode as FolderNode;
                if (fNode == null || fNode.Folder != e.Data)
                {
                    this.treeMain.DeselectAll();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10009);
            }
        }

        /// <summary>
        /// Handler for snippet move up event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.MoveSnippetUp, Thread = ThreadOption.UserInterface)]
        public void MoveSnippetUp(object sender, EventArgs<Snippet> e)
        {
            try
            {
                // Moves the snippet one place up by taking the index of its previous sibling,
                // removing the node and inserting it there. For children [s0, s1, s2], moving s2
                // gives index 1 and then [s0, s2, s1]. The first child has no PreviousNode and is
                // left alone.
                SnipItNode snipNode = e.Data.Container as SnipItNode;
                if (snipNode != null && snipNode.Parent != null && snipNode.PreviousNode != null)
                {
                    Crownwood.DotNetMagic.Controls.Node parentNode = snipNode.Parent;
                    int nextIndex = snipNode.PreviousNode.Index;
                    parentNode.Nodes.Remove(snipNode);
                    parentNode.Nodes.Insert(nextIndex, snipNode);
                    // The moved node is removed and reinserted, so the selection is cleared and
                    // set on it again.
                    this.treeMain.DeselectAll();
                    snipNode.Select();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10010);
            }
        }


        [EventSubscription(EventTopicNames.MoveSnippetDown, Thread = ThreadOption.UserInterface)]
        public void MoveSnippetDown(object sender, EventArgs<Snippet> e)
        {
            try
            {
                SnipItNode snipNode = e.Data.Container as SnipItNode;
                // Moving down only happens when the node has a SnipItNode as the next sibling.
                if (snipNode != null && snipNode.Parent != null && snipNode.NextNode is SnipItNode)
                {
                    // A move down is done as a move up of the next sibling. For [s0, s1, s2],
                    // moving s0 takes s1, whose previous node is at index 0; removing s1 and
                    // inserting it at 0 gives [s1, s0, s2]. s1.NextNode is then s0, the snippet
                    // the user moved, which is why that node is selected.
                    snipNode = snipNode.NextNode as SnipItNode;
                    Crownwood.DotNetMagic.Controls.Node parentNode = snipNode.Parent;
                    int nextIndex = snipNode.PreviousNode.Index;
                    parentNode.Nodes.Remove(snipNode);
                    parentNode.Nodes.Insert(nextIndex, snipNode);
                    this.treeMain.DeselectAll();
                    snipNode.NextNode.Select();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10011);
            }
        }

        /// <summary>
        /// Event handler for refreshing folder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.RefreshFolder, Thread = ThreadOption.UserInterface)]
        public void RefreshFolder(object sender, EventArgs<Folder> e)
        {
            try
            {
                // _RefreshFolder removes this node and inserts a rebuilt one. cNode still refers
                // to the removed node, but its Folder is used only for the path and the
                // republished topic.
                FolderNode cNode = e.Data.Container as FolderNode;
                _RefreshFolder(cNode);
                IFileSnippetService fsSvc = WorkItem.Services.Get<IFileSnippetService>();
                cNode.Tooltip = fsSvc.GetFolderPath(cNode.Folder);
                // Republishing FolderSelected lets this form's own subscribers and other modules
                // pick up the refreshed folder.
                if (FolderSelected != null)
                {
                    FolderSelected(this, new EventArgs<Folder>(cNode.Folder));
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10012);
            }
        }

        /// <summary>
        /// Event handler for AddClipboardFolder Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.AddClipboardFolder, Thread = ThreadOption.UserInterface)]
        public void AddClipboardFolder(object sender, EventArgs<Folder> e)
        {
            try
            {
                // The clipboard group is always kept at index 0. A group already there is
                // replaced, and its expanded state is carried over to the new node so the user's
                // view does not collapse on each clipboard update.
                bool wasExpanded = false;
                if (this.treeMain.Nodes.Count > 0 && this.treeMain.Nodes[0] == _Clipboard)
                {
                    wasExpanded = _Clipboard.Expanded;
                    _Clipboard.Remove();
                }
                _Clipboard = new ClipboardFolderNode(e.Data);
                _Clipboard.ContextMenuStrip = this.clipboardFolderContextMenu;
                // ChildContextMenuStrip and SetContextMenuForChildren both give the clipboard menu
                // to entries; the second covers children the node already holds when built.
                _Clipboard.ChildContextMenuStrip = this.clipboardContextMenu;
                _Clipboard.SetContextMenuForChildren(this.clipboardContextMenu);
                this.treeMain.Nodes.Insert(0, _Clipboard);
                if (wasExpanded)
                {
                    _Clipboard.Expand();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10013);
            }
        }

        /// <summary>
        /// Event Handler for RemoveClipboardFolder event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.RemoveClipboardFolder, Thread = ThreadOption.UserInterface)]
        public void RemoveClipboardFolder(object sender, EventArgs e)
        {
            try
            {
                // Removes the group only while it is the first top-level node, the place
                // AddClipboardFolder puts it.
                if (_Clipboard != null && this.treeMain.Nodes.Count > 0 && this.treeMain.Nodes[0] == _Clipboard)
                {
                    _Clipboard.Remove();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10014);
            }
        }

        /// <summary>
        /// Event Handler for ClearClipboardHistory event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.ClearClipboardHistory, Thread = ThreadOption.UserInterface)]
        public void ClearClipboardHistory(object sender, EventArgs e)
        {
            try
            {
                // Empties the clipboard group's child nodes in place and keeps the group node
                // itself. If no group was ever added, _Clipboard is null and the failure goes to
                // HandleException with code 10062.
                _Clipboard.Nodes.Clear();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10062);
            }
        }

        /// <summary>
        /// Event handler for DockChanged event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.DockChanged, Thread = ThreadOption.UserInterface)]
        public void DockChangedHandler(object sender, EventArgs<DockingEdges> e)
        {
            try
            {
                // Only the button for the opposite edge is shown. When docked on the right, the
                // dock-left button appears.
                this.btnDockLeft.Visible = e.Data == DockingEdges.Right;
                this.btnDockRight.Visible = e.Data == DockingEdges.Left;

                // Auto-hide is switched on and the form hidden while the app bar changes edge, and
                // both are restored after. Menus then drop towards the centre of the screen:
                // rightward when docked left, leftward when docked right.
                bool wasAutoHiding = this.appBar.AutoHide;
                appBar.AutoHide = true;
                this.Visible = false;
                appBar.DockingEdge = e.Data == DockingEdges.Left ? LogicNP.ShellObjects.DockingEdges.Left : LogicNP.ShellObjects.DockingEdges.Right;
                this.Visible = true;
                this.mainContextMenu.DefaultDropDownDirection = e.Data == DockingEdges.Left ? ToolStripDropDownDirection.Right : ToolStripDropDownDirection.Left;            
                appBar.AutoHide = wasAutoHiding;
                // The new edge is saved at once, so it persists even if the program ends without a
                // normal close.
                config.DockPosition = e.Data;
                ConfigurationService.SaveConfiguration(config);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10015);
            }
        }

        /// <summary>
        /// Event handler for LockToolbarChanged event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.LockToolbarChanged, Thread = ThreadOption.UserInterface)]
        public void LockToolbarChangedHandler(object sender, EventArgs<bool> e)
        {
            try
            {
                // Changing FormBorderStyle here happens with the form hidden, the app bar detached
                // from the form and auto-hide forced on. After the change the app bar is
                // re-attached and its previous auto-hide setting restored. A true payload makes
                // the form borderless; false makes it sizable.
                this.Visible = false;
                this.appBar.HostForm = null;
                bool wasAutoHidden = this.appBar.AutoHide;
                appBar.AutoHide = true;

                if (e.Data)
                {
                    FormBorderStyle = FormBorderStyle.None;
                }
                else
                {
                    FormBorderStyle = FormBorderStyle.Sizable;
                }

                this.appBar.AutoHide = wasAutoHidden;
                this.appBar.HostForm = this;
                this.Visible = true;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10016);
            }
        }

        /// <summary>
        /// Event handler for the ScreenChanged event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.ScreenChanged, Thread = ThreadOption.UserInterface)]
        public void ScreenChangedHandler(object sender, EventArgs<int> e)
        {
            try
            {
                int index = e.Data;
                // Does nothing when the published index equals the stored one. Otherwise the index
                // is stored first, because the docking screen is then read from
                // config.DisplayScreen after that update.
                if (config.DisplayIndex != index)
                {
                    config.DisplayIndex = index;
                    
                    bool wasAutoHidden = this.appBar.AutoHide;
                    // Auto-hide is forced on while the bar moves to the other screen, then turned
                    // off again only if it was off before the move.
                    if (!appBar.AutoHide)
                    {
                        appBar.AutoHide = true;
                    }
                    appBar.DockingScreen = config.DisplayScreen;
                    if (!wasAutoHidden)
                    {
                        appBar.AutoHide = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10017);
            }
        }

        /// <summary>
        /// Event Handler for the Style Changed event topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.StyleChanged, Thread = ThreadOption.UserInterface)]
        public void StyleChangedHandler(object sender, EventArgs<TreeControlStyles> e)
        {
            try
            {
                // The shared style enum is translated to the tree control's style, and ExpandNodes
                // then reapplies saved expansion and the configured text size to the restyled
                // tree.
                treeMain.SetTreeControlStyle(TreeControlStylesTranslator.Translate(e.Data));
                ExpandNodes(treeMain.Nodes);
                
                // Chooses a visual style for the template title bar to go with each tree style,
                // mostly in pairs such as IDE and IDEServer. Any style not listed keeps the bar's
                // current style.
                switch (e.Data)
                {
                    case TreeControlStyles.IDE:
                    case TreeControlStyles.IDEServer:
                        this.tbTemplate.Style = VisualStyle.MediaPlayerPurple;
                        break;

                    case TreeControlStyles.Blue:
                    case TreeControlStyles.BlueServer:
                        this.tbTemplate.Style = VisualStyle.MediaPlayerBlue;
                        break;

                    case TreeControlStyles.WhiteReport:
                    case TreeControlStyles.GreyReport:
                        this.tbTemplate.Style = VisualStyle.Office2007Silver;
                        break;

                    case TreeControlStyles.Green:
                    case TreeControlStyles.GreenServer:
                        this.tbTemplate.Style = VisualStyle.MediaPlayerOrange;
                        break;

                    case TreeControlStyles.ExplorerDark:
                    case TreeControlStyles.ExplorerLight:
                        this.tbTemplate.Style = VisualStyle.Office2003;
                        break;

                    case TreeControlStyles.WhidbeyDark:
                    case TreeControlStyles.WhidbeyLight:
                        this.tbTemplate.Style = VisualStyle.IDE2005;
                        break;

                    case TreeControlStyles.Dashboard:
                    case TreeControlStyles.WindowsXP:
                        this.tbTemplate.Style = VisualStyle.Plain;
                        break;

                    case TreeControlStyles.White:
                        this.tbTemplate.Style = VisualStyle.Office2007Blue;
                        break;

                    default:
                        break;
                }

                // A second pass sets the template title font weight on its own: the listed styles
                // get bold, and every other style, including those without a case above, gets
                // regular.
                switch (e.Data)
                {
                    case TreeControlStyles.IDE:
                    case TreeControlStyles.Blue:
                    case TreeControlStyles.Green:
                    case TreeControlStyles.ExplorerLight:
                    case TreeControlStyles.WhidbeyLight:
                    case TreeControlStyles.WindowsXP:
                    case TreeControlStyles.White:
                        this.tbTemplate.TitleFont = new Font(this.tbTemplate.TitleFont, FontStyle.Bold);
                        break;
                    default:
                        this.tbTemplate.TitleFont = new Font(this.tbTemplate.TitleFont, FontStyle.Regular);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10018);
            }
        }

        /// <summary>
        /// Event Handler for the Text Size Changed Event Topic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription(EventTopicNames.TextSizeChanged, Thread = ThreadOption.UserInterface)]
        public void TextSizeChangedHandler(object sender, EventArgs<TextSize> e)
        {
            try
            {
                // 8.25 points matches the designer font and is kept for any TextSize value not
                // listed. For example, Medium gives 11 points and Smallest gives 8.
                float size = 8.25f;
                switch (e.Data)
                {
                    case TextSize.Largest:
                        size = 15;
                        break;
                    case TextSize.Larger:
                        size = 13;
                        break;
                    case TextSize.Medium:
                        size = 11;
                        break;
                    case TextSize.Smaller:
                        size = 9f;
                        break;
                    case TextSize.Smallest:
                        size = 8.0f;
                        break;

                    default:
                        break;
                }
                // New Font objects are built because a Font's size cannot be changed. The family
                // and style of both the node font and the group font are kept.
                treeMain.Font = new Font(treeMain.Font.FontFamily, size, treeMain.Font.Style);
                treeMain.GroupFont = new Font(treeMain.GroupFont.FontFamily, size, treeMain.GroupFont.Style);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10019);
            }
        }

        /// <summary>
        /// Event Handler for the FolderMoveUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderMoveUp")]
        public void FolderMoveUpHandler(object sender, EventArgs e)
        {
            // Only a selected top-level folder moves (Parent == null) and only if it has a
            // previous folder in the PreviousFolder chain. Nested folders and the first collection
            // are left as they are.
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            FolderNode fnode = this.treeMain.SelectedNode as FolderNode;
            if (fnode != null && this.treeMain.SelectedNode.Parent == null)
            {
                Folder previousFolder = fnode.Folder.PreviousFolder;
                if (previousFolder != null)
                {
                    string topFolderPath = fileSvc.GetFolderPath(fnode.Folder);
                    // The saved order lives in config.TopLevelFolders as paths. For ["A", "B",
                    // "C"], moving B gives oldIndex 1 and newIndex 0, so B is removed and
                    // reinserted to give ["B", "A", "C"]. A path missing from the list (index -1)
                    // is not changed or saved.
                    int oldIndex = this.config.TopLevelFolders.IndexOf(topFolderPath);
                    int newIndex = oldIndex - 1;
                    if (oldIndex > -1 && newIndex > -1)
                    {
                        config.TopLevelFolders.Remove(topFolderPath);
                        config.TopLevelFolders.Insert(newIndex, topFolderPath);
                        ConfigurationService.SaveConfiguration(config);
                    }
                    // The tree node is moved by its own index, separately from the config list,
                    // because the tree can also hold the clipboard, Snipplr and search groups, so
                    // the two indexes need not match.
                    int oldNodeIndex = this.treeMain.Nodes.IndexOf(fnode);
                    int newNodeIndex = oldNodeIndex - 1;
                    if (oldNodeIndex > -1 && newNodeIndex > -1)
                    {
                        this.treeMain.Nodes.Remove(fnode);
                        this.treeMain.Nodes.Insert(newNodeIndex, fnode);
                    }

                    // Reset the order of the Top Level Folders
                    this.ResetFolderOrder();
                }
            }
        }

        // Private Method to reset the top folder order after moving a folder 
        private void ResetFolderOrder()
        {
            // Rebuilds the doubly linked folder chain from the top-level tree order. A neighbour
            // that is not a FolderNode counts as no neighbour, so the folder next to a search
            // group gets a null link on that side.
            for (int i = 0; i < this.treeMain.Nodes.Count; i++)
            {
                FolderNode topLevelNode = this.treeMain.Nodes[i] as FolderNode;

                if (topLevelNode != null)
                {
                    FolderNode previousNode = i > 0 ? this.treeMain.Nodes[i - 1] as FolderNode : null;
                    FolderNode nextNode = i < this.treeMain.Nodes.Count - 1 ? this.treeMain.Nodes[i + 1] as FolderNode : null;

                    topLevelNode.Folder.PreviousFolder = previousNode == null ? null : previousNode.Folder;
                    topLevelNode.Folder.NextFolder = nextNode == null ? null : nextNode.Folder;
                }
            }
        }

        /// <summary>
        /// Event Handler for the FolderMoveDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderMoveDown")]
        public void FolderMoveDownHandler(object sender, EventArgs e)
        {
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            FolderNode fnode = this.treeMain.SelectedNode as FolderNode;
            if (fnode != null && this.treeMain.SelectedNode.Parent == null)
            {
                // Mirrors FolderMoveUpHandler: the folder must be top-level with a NextFolder. The
                // config path and the tree node each move one place later, each guarded so an item
                // already at the last position stays where it is.
                Folder nextFolder = fnode.Folder.NextFolder;
                if (nextFolder != null)
                {
                    string topFolderPath = fileSvc.GetFolderPath(fnode.Folder);
                    int oldIndex = this.config.TopLevelFolders.IndexOf(topFolderPath);
                    int newIndex = oldIndex + 1;
                    int lastIndex = this.treeMain.Nodes.Count - 1;
                    // The config index is compared against the last tree-node index; the list is
                    // then saved only when that check passes.
                    if (oldIndex < lastIndex)
                    {
                        config.TopLevelFolders.Remove(topFolderPath);
                        config.TopLevelFolders.Insert(newIndex, topFolderPath);
                        ConfigurationService.SaveConfiguration(config);
                    }
                    int oldNodeIndex = this.treeMain.Nodes.IndexOf(fnode);
                    int newNodeIndex = oldNodeIndex + 1;
                    int lastNodeIndex = this.treeMain.Nodes.Count - 1;
                    if (oldNodeIndex < lastNodeIndex)
                    {
                        this.treeMain.Nodes.Remove(fnode);
                        this.treeMain.Nodes.Insert(newNodeIndex, fnode);
                    }

                    // Reset the order of the Top Level Folders
                    this.ResetFolderOrder();
                }
            }
        }

        /// <summary>
        /// Event handler for the Folder Text Export menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderTextExport")]
        public void FolderTextExportHandler(object sender, EventArgs e)
        {
            try
            {
                // The chosen file is handed to the file service together with SelectedFolder, the
                // folder last published through FolderSelected. Cancelling the dialog does
                // nothing.
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.AddExtension = true;
                saveDialog.CheckFileExists = false;
                saveDialog.CheckPathExists = true;
                saveDialog.DefaultExt = "txt";
                saveDialog.Filter = "Snippet Text Export (*.txt)|*.txt";
                saveDialog.OverwritePrompt = true;
                saveDialog.Title = "Choose Location for Snippet Text Export";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    IFileSnippetService fileSvc = this.WorkItem.Services.Get<IFileSnippetService>();
                    fileSvc.ExportFolderAsTextFile(saveDialog.FileName, SelectedFolder);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10071);
            }
        }

        /// <summary>
        /// Event handler for the Folder Export menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderExport")]
        public void FolderExportHandler(object sender, EventArgs e)
        {
            try
            {
                // Writes SelectedFolder to an archive file through the file service's
                // CreateLibrary, after the user picks a target; OverwritePrompt asks before an
                // existing file is replaced.
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.AddExtension = true;
                saveDialog.CheckFileExists = false;
                saveDialog.CheckPathExists = true;
                saveDialog.DefaultExt = "snip";
                saveDialog.Filter = "Snippet Archive (*.snips)|*.snips";
                saveDialog.OverwritePrompt = true;
                saveDialog.Title = "Choose Location for Snippet Archive";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    IFileSnippetService fileSvc = this.WorkItem.Services.Get<IFileSnippetService>();
                    fileSvc.CreateLibrary(SelectedFolder, saveDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10020);
            }
        }

        /// <summary>
        /// Event Handler for the FolderImport menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderImport")]
        public void FolderImportHandler(object sender, EventArgs e)
        {
            try
            {
                // Imports an archive into SelectedFolder, then runs the FolderRefresh command so
                // the selected folder node is rebuilt with the imported content.
                OpenFileDialog openDialog = new OpenFileDialog();
                openDialog.AddExtension = true;
                openDialog.AutoUpgradeEnabled = true;
                openDialog.Multiselect = false;
                openDialog.ShowReadOnly = false;
                openDialog.ShowHelp = false;
                openDialog.CheckFileExists = false;
                openDialog.CheckFileExists = true;
                openDialog.CheckPathExists = true;
                openDialog.DefaultExt = "snip";
                openDialog.Filter = "Snippet Archive (*.snips)|*.snips";
                openDialog.Title = "Choose Snippet Archive";

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    IFileSnippetService fileSvc = this.WorkItem.Services.Get<IFileSnippetService>();
                    fileSvc.ImportLibrary(openDialog.FileName, SelectedFolder);
                    WorkItem.RootWorkItem.Commands["FolderRefresh"].Execute();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10021);
            }
        }

        /// <summary>
        /// Event Handler for the ShowHelp menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("ShowHelp")]
        public void ShowHelpHandler(object sender, EventArgs e)
        {
            try
            {
                // Opens the compiled help file named by helpProvider.HelpNamespace, set in the
                // designer.
                Help.ShowHelp(this, helpProvider.HelpNamespace);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10022);
            }
        }

        /// <summary>
        /// Event Handler for the ShowAbout menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("ShowAbout")]
        public void ShowAboutHandler(object sender, EventArgs e)
        {
            try
            {
                // The about box is given the live configuration object and shown modally.
                UI.Dialogs.AboutBox box = new UI.Dialogs.AboutBox(this.config);
                box.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10023);
            }
        }

        /// <summary>
        /// Event Handler for the ShowAdvanced menu item (or ctrl-A
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("ShowAdvanced")]
        public void ShowAdvancedHandler(object sender, EventArgs e)
        {
            try
            {
                // The advanced-settings dialog edits config directly. Only when it returns OK is
                // the configuration saved and AdvancedSettingsChanged raised; other results keep
                // the in-memory edits unsaved.
                IAdvancedSettingsProviderService ad = this.WorkItem.Services.Get<IAdvancedSettingsProviderService>();
                UI.Dialogs.AdvancedBox box = new UI.Dialogs.AdvancedBox(this.config, ad);
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.ConfigurationService.SaveConfiguration(this.config);
                    this.AdvancedSettingsChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10023);
            }
        }

        /// <summary>
        /// Event Handler for the snippet rename menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("SnippetRename")]
        public void SnippetRenameHandler(object sender, EventArgs e)
        {
            try
            {
                // Renaming is two steps: this handler subscribes to the node's TextChanged and
                // starts in-place editing, and RenameSnippetCompleteHandler commits when the text
                // changes. A selection that is not a SnipItNode ends in HandleException with code
                // 10024.
                SnipItNode node = this.treeMain.SelectedNode as SnipItNode;
                node.TextChanged += new EventHandler(RenameSnippetCompleteHandler);
                node.BeginEdit();

            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10024);
            }
        }

        /// <summary>
        /// Event Handler for the New Folder Menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("NewSubFolder")]
        public void NewSubFolderHandler(object sender, EventArgs e)
        {
            try
            {
                FolderNode node = this.treeMain.SelectedNode as FolderNode;
                // The placeholder node is inserted at index ChildFolders.Count, which puts it
                // after the existing subfolder nodes and before the snippet nodes, matching the
                // order _ProcessFolder builds. For a folder with two subfolders, it lands at index
                // 2.
                FolderNode newNode = new FolderNode();
                newNode.ShowFolderIcon = true;
                newNode.Text = "New Subfolder";
                node.Nodes.Insert(node.Folder.ChildFolders.Count, newNode);
                // NewSubFolderCompleteHandler creates the real folder when the edited text
                // changes. The new node must be selected before editing starts, because that
                // handler finds it through treeMain.SelectedNode.
                newNode.TextChanged += new EventHandler(NewSubFolderCompleteHandler);
                this.treeMain.DeselectAll();
                newNode.Select();
                newNode.BeginEdit();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10025);
            }
        }

        /// <summary>
        /// Event Handler for FolderRefresh menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderRefresh")]
        public void FolderRefreshHandler(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the selected folder node from the file service. A selection that is not
                // a FolderNode ends in HandleException with code 10026.
                FolderNode node = this.treeMain.SelectedNode as FolderNode;
                _RefreshFolder(node);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10026);
            }
        }

        /// <summary>
        /// Event Handler for Folder Rename Menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("FolderRename")]
        public void FolderRenameHandler(object sender, EventArgs e)
        {
            try
            {
                // Same two-step pattern as snippet rename; RenameFolderCompleteHandler performs
                // the rename when the edited text changes.
                FolderNode node = this.treeMain.SelectedNode as FolderNode;
                node.TextChanged += new EventHandler(RenameFolderCompleteHandler);
                node.BeginEdit();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10027);
            }
        }

        /// <summary>
        /// Event Handler for Exit menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("ExitCommand")]
        public void ExitHandler(object sender, EventArgs e)
        {
            try
            {
                // The tray icon is hidden before closing so it does not stay in the notification
                // area. Close raises FormClosing, which publishes ApplicationClosing and saves the
                // configuration.
                notifyIcon.Visible = false;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10028);
            }
        }

        /// <summary>
        /// Configures template sizing and content when display is populated
        /// by a non-snippet in tree
        /// </summary>
        private void ConfigureTemplateMsgNonSnippet( )
        {
            // Shows a single prompt label instead of fields, with a 25-pixel panel. It runs on
            // load and whenever a folder is selected.
            Label noTemplateFields = new Label();
            noTemplateFields.Text = "Select a Snippet To Customize";
            noTemplateFields.AutoSize = true;
            noTemplateFields.Font = new Font(noTemplateFields.Font, FontStyle.Bold);
            this.tbTemplate.Panel.Height = 25;
            this._TemplatePanel.Controls.Clear();
            this._TemplatePanel.Controls.Add(noTemplateFields);
            // An open sliding bar is closed and reopened so it takes up the new panel height; a
            // closed bar is left closed.
            if (this.tbTemplate.Open)
            {
                this.tbTemplate.Open = false;
                this.tbTemplate.Open = true;
            }
        }

        /// <summary>
        /// Text boxes for the placeholders of the current snippet, keyed by the upper-cased
        /// placeholder with its brackets. Rebuilt on each snippet selection and resized in
        /// frmMain_Resize.
        /// </summary>
        private Dictionary<string, TextBox> _TemplateFields = new Dictionary<string, TextBox>();

        public Dictionary<string, TextBox> TemplateFields
        {
            get { return _TemplateFields; }
            set { _TemplateFields = value; }
        }

        /// <summary>
        /// Builds the template panel from the selected tree node when it holds a snippet, and falls
        /// back to the prompt label otherwise.
        /// </summary>
        private void ConfigureTemplateSnippet()
        {
            ISnippetContainer cont = this.treeMain.SelectedNode as ISnippetContainer;
            if (cont == null)
            {
                ConfigureTemplateMsgNonSnippet();
                return; 
            }
            ConfigureTemplateSnippet(cont.Snippet);
        }

        /// <summary>
        /// Values typed into template fields, keyed by upper-cased placeholder. They survive
        /// snippet changes, so a placeholder shared by two snippets is pre-filled in the second.
        /// The hot-key path reads them through ISnippetTemplateProvider. Only the Clear Cached
        /// Values menu item empties them.
        /// </summary>
        private Dictionary<string, string> _TemplateValues = new Dictionary<string, string>();
        public Dictionary<string, string> TemplateValues
        {
            get { return _TemplateValues; }
        }

        private void ConfigureTemplateSnippet(Snippet snippet)
        {
            // The lazy pattern matches each [[...]] placeholder separately. In "Dear [[Name]],
            // from [[name]]" it finds two matches, and both become the key "[[NAME]]", so one
            // field is built.
            MatchCollection matches = Regex.Matches(snippet.Content, @"\[\[.*?\]\]");
            if (matches.Count == 0)
            {
                Label noTemplateFields = new Label();
                noTemplateFields.Text = "Selected Snippet Has No Templated Fields";
                noTemplateFields.AutoSize = true;
                noTemplateFields.Font = new Font(noTemplateFields.Font, FontStyle.Bold);
                // With no placeholders, the panel shows a note at 40 pixels. _TemplateFields is
                // not cleared on this path.
                this.tbTemplate.Panel.Height = 40;
                this._TemplatePanel.Controls.Clear();
                this._TemplatePanel.Controls.Add(noTemplateFields);
            }
            else
            {
                _TemplateFields.Clear();
                foreach (Match match in matches)
                {
                    // Only the first spelling of a placeholder creates a field; its Tag keeps that
                    // original text, so the label shows the first spelling found.
                    if (!_TemplateFields.ContainsKey(match.Value.ToUpper()))
                    {
                        TextBox tb = new TextBox();
                        tb.Width = this.Width - 20;
                        tb.BorderStyle = BorderStyle.FixedSingle;
                        tb.Tag = match.Value;

                        if ( _TemplateValues.ContainsKey(match.Value.ToUpper()) )
                        {
                            tb.Text = _TemplateValues[match.Value.ToUpper()];
                        }
                        // Each edit is copied into _TemplateValues straight away through
                        // txtField_TextChanged, so values are kept even though the boxes are
                        // rebuilt for the next snippet.
                        tb.TextChanged += new EventHandler(txtField_TextChanged);
                        _TemplateFields.Add(match.Value.ToUpper(), tb);
                    }
                }
                this._TemplatePanel.Controls.Clear();
                foreach (string tag in _TemplateFields.Keys)
                {
                    Label lbl = new Label();
                    // The label is the placeholder text with the double brackets removed, so a Tag
                    // of "[[Name]]" is shown as "Name:".
                    lbl.Text = string.Format("{0}:", _TemplateFields[tag].Tag.ToString().Replace("[[", "").Replace("]]", ""));
                    lbl.AutoSize = true;
                    this._TemplatePanel.Controls.Add(lbl);
                    this._TemplatePanel.Controls.Add(_TemplateFields[tag]);
                }
                // Each field takes about 40 pixels plus 5 for padding, so three placeholders give
                // a 125-pixel panel.
                this.tbTemplate.Panel.Height = 40 * _TemplateFields.Count + 5;
            }
            if (this.tbTemplate.Open)
            {
                this.tbTemplate.Open = false;
                this.tbTemplate.Open = true;
            }
        }

        private void txtField_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // Stores the box text under its upper-cased Tag, adding the key the first time and
                // overwriting later, so the last edit wins for a placeholder.
                if ( _TemplateValues.ContainsKey(tb.Tag.ToString().ToUpper()) )
                {
                    _TemplateValues[tb.Tag.ToString().ToUpper()] = tb.Text;
                }
                else
                {
                    _TemplateValues.Add(tb.Tag.ToString().ToUpper(), tb.Text);
                }
            }
        }

        /// <summary>
        /// Recursive method to build nodes for snipplr tree
        /// </summary>
        /// <param name="folderNode"></param>
        private void buildSnipplrNodes(SnipplrFolderNode folderNode)
        {
            // Child folders are added before snippets, and each child is built fully before it is
            // attached. Every folder node gets the Snipplr folder menu and every snippet node the
            // Snipplr snippet menu.
            Folder folder = folderNode.Folder;
            foreach (Folder ch in folder.ChildFolders)
            {
                SnipplrFolderNode fnode = new SnipplrFolderNode(ch);
                fnode.ContextMenuStrip = this.snipplrFolderContextMenu;
                fnode.ShowFolderIcon = true;
                this.buildSnipplrNodes(fnode);
                folderNode.Nodes.Add(fnode);
            }

            foreach (Snippet sn in folder.Snippets)
            {
                SnipplrNode sNode = new SnipplrNode(sn);
                sNode.ContextMenuStrip = this.snipplrContextMenu;
                folderNode.Nodes.Add(sNode);
            }
        }

        /// <summary>
        /// Private method to refresh a given folderNode
        /// </summary>
        /// <param name="node"></param>
        private void _RefreshFolder(FolderNode node)
        {
            // The file service returns a refreshed Folder. A new node tree is built from it and
            // put at the old node's index in the same parent collection (or the top level), so the
            // position is kept.
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            Folder refreshedFolder = fileSvc.RefreshFolder(node.Folder);
            FolderNode fNode = _ProcessFolder(refreshedFolder);
            fNode.Tooltip = fileSvc.GetFolderPath(refreshedFolder);
            Crownwood.DotNetMagic.Controls.NodeCollection parentNodes = (node.Parent == null) ? this.treeMain.Nodes : node.Parent.Nodes;
            int index = node.Index;
            node.Remove();
            parentNodes.Insert(index, fNode);
            // Icon and expanded state are copied from the old node before CheckAndExpandNodes adds
            // any paths saved in the configuration. The new node is then selected so the selection
            // does not point at the removed node.
            fNode.ShowFolderIcon = node.ShowFolderIcon;
            fNode.Expanded = node.Expanded;
            this.CheckAndExpandNodes(fNode);
            this.treeMain.DeselectAll();
            fNode.Select();
        }

        /// <summary>
        /// Event handler from a snippet node being renamed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenameSnippetCompleteHandler(object sender, EventArgs e)
        {
            // The handler is removed before the save, so later text changes on the node do not
            // save again. The new text becomes the snippet description, the file service saves it,
            // and SnippetSelected tells other views about the change.
            SnipItNode node = this.treeMain.SelectedNode as SnipItNode;
            node.TextChanged -= new EventHandler(RenameSnippetCompleteHandler);
            Snippet snip = node.Snippet;
            snip.Description = node.Text;
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            fileSvc.SaveSnippet(snip);
            SnippetSelected(this, new EventArgs<Snippet>(snip));
        }
        /// <summary>
        /// Event handler from a sub folder node being renamed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewSubFolderCompleteHandler(object sender, EventArgs e)
        {
            // The new node's parent must be a FolderNode. If CreateSubfolder returns null, the
            // name was not accepted and editing restarts with the handler still attached. On
            // success the handler is removed and the parent is refreshed, which replaces the
            // placeholder with nodes built from disk.
            FolderNode node = this.treeMain.SelectedNode as FolderNode;
            FolderNode pNode = node.Parent as FolderNode;
            Folder newSub = pNode.Folder.CreateSubfolder(node.Text);
            if (newSub == null)
            {
                node.BeginEdit();
            }
            else
            {
                node.TextChanged -= new EventHandler(NewSubFolderCompleteHandler);
                RefreshFolder(this, new EventArgs<Folder>(pNode.Folder));
            }
        }

        /// <summary>
        /// Event Handler to Handle folder edit rename
        /// </summary>
        private void RenameFolderCompleteHandler(object sender, EventArgs e)
        {
            // The handler is detached before node.Text is set from the folder name, so that
            // assignment does not fire this handler again. The text shows whatever name the file
            // service left on the folder, and the node is then rebuilt and published as selected.
            FolderNode node = this.treeMain.SelectedNode as FolderNode;
            node.TextChanged -= new EventHandler(RenameFolderCompleteHandler);
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            fileSvc.RenameFolder(node.Folder, node.Text);
            node.Text = node.Folder.Name;
            _RefreshFolder(node);
            FolderSelected(this, new EventArgs<Folder>(node.Folder));
            
        }

        /// <summary>
        /// Method to recursively expand nodes that were expanded in the last session.
        /// </summary>
        /// <param name="node"></param>
        private void CheckAndExpandNodes(Crownwood.DotNetMagic.Controls.Node node)
        {
            // Walks the subtree depth-first and expands every node whose FullPath appears in the
            // saved ExpandedNodes list. The configuration is fetched from the service for each
            // node visited.
            IConfigurationService csvc = WorkItem.Services.Get<IConfigurationService>();
            if (csvc.GetConfiguration().ExpandedNodes.Contains(node.FullPath))
            {
                node.Expanded = true;
            }
            foreach (Crownwood.DotNetMagic.Controls.Node nd in node.Nodes)
            {
                CheckAndExpandNodes(nd);
            }
        }

        /// <summary>
        /// Event handler for drag and drop events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMain_NodeDrag(TreeControl sender, StartDragEventArgs e)
        {
            try
            {
                // Snippet nodes are turned into a DataObject by the file service, with the Ctrl
                // state passed along. The "SnipItPath" entry carries the dragged node itself, so
                // handleDragDrop can tell drags from inside the tree apart from outside text.
                IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
                ISnippetContainer cont = this.treeMain.SelectedNode as ISnippetContainer;

                if (cont != null)
                {
                    DataObject dataObject = fileSvc.ConvertToDataObject(cont.Snippet, ModifierKeys == Keys.Control);
                    dataObject.SetData("SnipItPath", this.treeMain.SelectedNode);
                    this.DoDragDrop(dataObject, DragDropEffects.All);
                }
                else
                {
                    // A folder drag carries only the node: Ctrl gives Copy and anything else gives
                    // Move. DoDragDrop returns only once the drop is complete, and e.Cancel then
                    // stops the tree control's own drag for any node that is not a snippet.
                    FolderNode folderNode = this.treeMain.SelectedNode as FolderNode;
                    if (folderNode != null)
                    {
                        DataObject dataObject = new DataObject();
                        dataObject.SetData("SnipItPath", folderNode);
                        if (ModifierKeys == Keys.Control)
                        {
                            this.DoDragDrop(dataObject, DragDropEffects.Copy);
                        }
                        else
                        {
                            this.DoDragDrop(dataObject, DragDropEffects.Move);
                        }
                    }
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10029);
            }
        }

        /// <summary>
        /// Drops onto a node and drops onto a group header share handleDragDrop and differ only in
        /// their error codes.
        /// </summary>
        private void treeMain_NodeDragDrop(TreeControl sender, Crownwood.DotNetMagic.Controls.Node n, DragEventArgs e)
        {
            try
            {
                handleDragDrop(n, e);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10030);
            }

        }

        private void treeMain_GroupDragDrop(TreeControl sender, Crownwood.DotNetMagic.Controls.Node n, DragEventArgs e)
        {
            try
            {
                handleDragDrop(n, e);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10031);
            }
        }

        /// <summary>
        /// Handles three cases in order: moving a snippet between folders, moving or copying a
        /// folder, and any other drop, which is published as TextDragDropped. Each of the first two
        /// returns early once handled.
        /// </summary>
        private void handleDragDrop(Crownwood.DotNetMagic.Controls.Node n, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("SnipItPath"))
            {
                //Handle inter snip-it moving
                IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
                Crownwood.DotNetMagic.Controls.Node dropped = e.Data.GetData("SnipItPath") as Crownwood.DotNetMagic.Controls.Node;
                SnipItNode snipNode = dropped as SnipItNode;

                // KeyState bit 8 is the Ctrl key. Holding Ctrl skips the snippet move, and because
                // a snippet node is not a FolderNode, the drop then falls through to the
                // TextDragDropped path.
                if (snipNode != null && snipNode.Parent is FolderNode && (e.KeyState & 8) != 8)
                {
                    FolderNode dropNode = n as FolderNode;
                    int folderIndex = 0;
                    if (dropNode == null)
                    {
                        // Dropping on a snippet places the moved snippet at that snippet's index
                        // in its folder (dropping on the third snippet gives index 2). Dropping on
                        // a folder appends it after the folder's last snippet.
                        folderIndex = (n as SnipItNode).Snippet.ParentFolder.Snippets.IndexOf((n as SnipItNode).Snippet);
                        dropNode = n.Parent as FolderNode;
                    }
                    else
                    {
                        folderIndex = dropNode.Folder.Snippets.Count;
                    }

                    fileSvc.MoveSnippet(snipNode.Snippet, dropNode.Folder, folderIndex);
                    // Both the target folder and, when different, the source folder are rebuilt so
                    // neither node shows stale children.
                    RefreshFolder(this, new EventArgs<Folder>(dropNode.Folder));
                    if ((snipNode.Parent as FolderNode) != dropNode)
                    {
                        RefreshFolder(this, new EventArgs<Folder>((snipNode.Parent as FolderNode).Folder));
                    }
                    if (SnippetSelected != null)
                    {
                        SnippetSelected(this, new EventArgs<Snippet>(snipNode.Snippet));
                    }
                    this.treeMain.DeselectAll();
                    snipNode.Select();
                    return;
                }

                FolderNode folderNode = dropped as FolderNode;
                if (folderNode != null)
                {
                    FolderNode dropNode = n as FolderNode;
                    if (dropNode == null)
                    {
                        dropNode = n.Parent as FolderNode;
                    }
                    // Dropping a folder on its own parent does nothing. A top-level folder (no
                    // parent) or a drop with Ctrl held is copied; otherwise it is moved and its
                    // old parent refreshed as well. The target is refreshed in every case that
                    // changes something.
                    if (dropNode.Folder != folderNode.Folder.Parent)
                    {
                        Folder oldParent = folderNode.Folder.Parent;
                        if (oldParent != null && (e.KeyState & 8) != 8)
                        {
                            fileSvc.MoveFolder(folderNode.Folder, dropNode.Folder);
                            RefreshFolder(this, new EventArgs<Folder>(oldParent));
                        }
                        else
                        {
                            fileSvc.CopyFolder(folderNode.Folder, dropNode.Folder);
                        }
                        RefreshFolder(this, new EventArgs<Folder>(dropNode.Folder));
                    }
                    return;
                }
            }

            //This is for drops from other locations.
            //It's just a basic event on a topic
            if (TextDragDropped != null)
            {
                // Drops from outside the tree publish TextDragDropped with the dropped data and
                // whichever snippet or folder was under the pointer. The matching FolderSelected
                // is published first so SelectedFolder points at the drop target.
                Snippet containedSnippet = null;
                Folder containedFolder = null;

                if (n is SnipItNode)
                {
                    containedSnippet = (n as SnipItNode).Snippet;
                    if (FolderSelected != null)
                        FolderSelected(this, new EventArgs<Folder>(containedSnippet.ParentFolder));
                }

                if (n is FolderNode)
                {
                    containedFolder = (n as FolderNode).Folder;
                    if ( FolderSelected != null )
                        FolderSelected(this, new EventArgs<Folder>(containedFolder));
                }

                TextDragDropped(this, new SnippetEventArgs(e.Data, containedSnippet, containedFolder));
            }
        }

        private void treeMain_ClientDragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Drops on empty tree space are refused; only nodes can accept drops.
                e.Effect = DragDropEffects.None;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10032);
            }
        }

        private void treeMain_NodeDragOver(TreeControl sender, Crownwood.DotNetMagic.Controls.Node n, DragEventArgs e)
        {
            try
            {
                // Each draggable node chooses its own drop effect. Search results set
                // DragOverEffect to None, so they cannot be drop targets, and nodes that are not
                // DragableNode refuse drops too.
                DragableNode dn = n as DragableNode;
                if (dn != null)
                {
                    e.Effect = dn.DragOverEffect;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }

            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10033);
            }
        }
        #endregion
        #region Private Properties
        
        public IConfigurationService ConfigurationService
        {
            get { return _ConfigurationService; }
            set { _ConfigurationService = value; }
        }


        public IExceptionService ExceptionService
        {
            get { return _ExceptionService; }
            set { _ExceptionService = value; }
        }
        
        public SnipItConfig Config
        {
            get { return config; }
            set { config = value; }
        }

        public Folder SelectedFolder
        {
            get { return _SelectedFolder; }
            set { _SelectedFolder = value; }
        }

        /// <summary>
        /// Setting IsDocked copies the value to every AppBarContextMenuStrip field on the form,
        /// twelve menus, so all of them follow the pinned or unpinned state.
        /// </summary>
        public bool IsDocked
        {
            get { return isDocked; }
            set 
            { 
                isDocked = value;
                mainContextMenu.IsDocked = value;
                nodeContextMenu.IsDocked = value;
                clientTreeContextMenu.IsDocked = value;
                folderTreeContextMenu.IsDocked = value;
                clipboardContextMenu.IsDocked = value;
                clipboardFolderContextMenu.IsDocked = value;
                searchResultsContextMenu.IsDocked = value;
                snipplrContextMenu.IsDocked = value;
                snipplrFolderContextMenu.IsDocked = value;
                resultContextMenu.IsDocked = value;
                snipplrSearchResultContextMenu.IsDocked = value;
                configureContextMenu.IsDocked = value;
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Set at the end of a successful Initialize. Until then, the expand and collapse handlers
        /// do not write to ExpandedNodes, so expansions done while restoring state are not saved
        /// back.
        /// </summary>
        private bool _wasInitialized = false;
        /// <summary>
        /// firstFolderSelectionSkipped is set by the first folder selection, which
        /// treeMain_AfterSelectionChanged swallows instead of publishing.
        /// </summary>
        private bool firstFolderSelectionSkipped = false;
        /// <summary>
        /// Suppresses selection publishing while a snippet is being edited elsewhere.
        /// </summary>
        private bool _IsInEditMode = false;
        /// <summary>
        /// Current clipboard-history group, kept at tree index 0 by AddClipboardFolder.
        /// </summary>
        private ClipboardFolderNode _Clipboard = null;
        /// <summary>
        /// Current Snipplr group, replaced each time SnipplrReady arrives.
        /// </summary>
        private SnipplrFolderNode SnipplrRoot = null;
        /// <summary>
        /// Must be called after construction. It fetches the services, registers Ctrl+Alt+S with a
        /// null snippet, which hotkeySvc_KeyPressed treats as the show/hide toggle, loads config
        /// and applies it, and restores expanded nodes.
        /// </summary>
        public void Initialize()
        {
            ConfigurationService = WorkItem.Services.Get<IConfigurationService>();
            ExceptionService = WorkItem.Services.Get<IExceptionService>();

            IHotKeyService hotKeySvc = WorkItem.Services.Get<IHotKeyService>();

            //Register Hot Key for Toggle Visibility
            try
            {
                hotKeySvc.RegisterHotKey(LanraFen.Services.Interface.ModifierKeys.Control | LanraFen.Services.Interface.ModifierKeys.Alt, Keys.S, null);
            }
            catch (Exception ex)
            {
                ExceptionService.LogError(ex, 10034, "Couldn't register global hot key to toggle LanraFen visibility");
            }
            //If we are still missing the exception service or configuration
            //service, start a little initialize retry loop.
            if (ConfigurationService == null || ExceptionService == null)
            {
                initializeTries++;
                if (initializeTries < 6)
                {
                    Thread.Sleep(500);
                    this.Initialize();
                    return;
                }
            }
            try
            {
                // The key handler is attached only after the retries, so it is hooked once, when
                // Initialize goes past the retry check.
                hotKeySvc.KeyPressed += new EventHandler<KeyPressedEventArgs>(hotkeySvc_KeyPressed);
                config = ConfigurationService.GetConfiguration();
                initConfig();

                foreach (Crownwood.DotNetMagic.Controls.Node nd in this.treeMain.Nodes)
                {
                    CheckAndExpandNodes(nd);
                }
                _wasInitialized = true;

                // With StartUpMinimized the form is hidden right after setup, leaving only the
                // tray icon.
                if (config.StartUpMinimized)
                    this.Hide();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10034);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // A window message defined in NativeMethods shows the bar the same way the tray menu
            // item does; the message is still passed on to the base form.
            if (m.Msg == NativeMethods.WM_SHOWLANRAFEN)
            {
                showLanraFenToolStripMenuItem_Click(this, new EventArgs());                
            }
            base.WndProc(ref m);
        }

        private void hotkeySvc_KeyPressed(object sender, KeyPressedEventArgs e)
        {
            try
            {
                // Hot-key presses within one second of the last snippet paste are dropped. With a
                // paste at 10:00:00.0, a press at 10:00:00.8 is ignored because 10:00:01.0 is not
                // earlier than now. Only snippet pastes update LastSnippetUsed.
                if (LastSnippetUsed.AddSeconds(1) >= DateTime.Now)
                {
                    return;
                }
                // A null snippet is the toggle hot key registered in Initialize: a visible bar is
                // closed to the tray, a hidden one is shown.
                if (e.Snippet == null)
                {
                    if (this.Visible)
                    {
                        btnClose_Click(this, new EventArgs());
                    }
                    else
                    {
                        showLanraFenToolStripMenuItem_Click(this, new EventArgs());
                    }

                    return;
                }
                if (!e.Snippet.CanMapToHotKey())
                {
                    return;
                }
                LastSnippetUsed = DateTime.Now;
                // Wait 500ms to allow the user to release keys that might otherwise stick around
                // i.e. shift, ctrl, alt
                Thread.Sleep(500);

                // Without EncodeHotKeys, the snippet is pasted through the clipboard: the current
                // clipboard content is kept, the snippet data object is placed, Ctrl+V is sent and
                // the old content is put back. Template values are not substituted on this path.
                if ( !config.EncodeHotKeys )
                {
                    IDataObject oldClip = Clipboard.GetDataObject();
                    IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
                    Clipboard.SetDataObject(fileSvc.ConvertToDataObject(e.Snippet));
                    SendKeys.SendWait("^v");
                    Clipboard.SetDataObject(oldClip);
                }
                else
                {
                    // With EncodeHotKeys, the text is typed key by key instead of pasted, so
                    // placeholders can be filled and the clipboard is left alone.
                    string cont = e.Snippet.Content;

                    //Replace the Template Values Into the string
                    ISnippetTemplateProvider templProv = WorkItem.Services.Get<ISnippetTemplateProvider>();
                    // Keys are upper-cased placeholders with brackets, such as "[[NAME]]". The
                    // key is escaped for the regex, and IgnoreCase lets "[[name]]" in the
                    // content match too. Empty cached values are skipped, so those placeholders
                    // are typed literally.
                    foreach (string key in templProv.TemplateValues.Keys)
                    {
                        if ( !string.IsNullOrEmpty(templProv.TemplateValues[key]))
                        {
                            // The key is escaped whole and the value is inserted by a match
                            // evaluator, so both are taken literally.
                            cont = Regex.Replace(cont, Regex.Escape(key), m => templProv.TemplateValues[key], RegexOptions.IgnoreCase);
                        }
                    }

                    //Standardize Carraige Returns
                    cont = cont.Replace("\r\n", "\n");
                    //Encode special characters for SendKeys
                    foreach (char ch in cont)
                    {
                        // SendKeys gives special meaning to braces, + ^ % ~ [ ] and parentheses,
                        // so each is wrapped in braces to be typed literally. Line breaks and tabs
                        // become {ENTER} and {TAB}. For example "a+b" is sent as "a", "{+}", "b".
                        string sendKey = ch.ToString();
                        switch (sendKey)
                        {
                            case "{":
                                sendKey = "{{}";
                                break;
                            case "}":
                                sendKey = "{}}";
                                break;
                            case "+":
                                sendKey = "{+}";
                                break;
                            case "^":
                                sendKey = "{^}";
                                break;
                            case "%":
                                sendKey = "{%}";
                                break;
                            case "~":
                                sendKey = "{~}";
                                break;
                            case "[":
                                sendKey = "{[}";
                                break;
                            case "]":
                                sendKey = "{]}";
                                break;
                            case "\r":
                                sendKey = "{ENTER}";
                                break;
                            case "\t":
                                sendKey = "{TAB}";
                                break;
                            case "\n":
                                sendKey = "{ENTER}";
                                break;
                            case "(":
                                sendKey = "{(}";
                                break;
                            case ")":
                                sendKey = "{)}";
                                break;
                            default:
                                break;
                        }
                        // Each character is sent on its own and failures are swallowed, so one
                        // rejected key does not stop the rest of the snippet.
                        try
                        {
                            System.Windows.Forms.SendKeys.SendWait(sendKey);
                        }
                        catch
                        { }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10035);
            }
        }

        /// <summary>
        /// Event handler for if display settings are changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemEvents_DisplaySettingsChanging(object sender, EventArgs e)
        {
            try
            {
                // Acts only when the display count differs from the count last taken, in the
                // constructor or at the last change. The bar is put back on the configured screen
                // with its auto-hide and visibility kept, then NumDisplaysChanged is published.
                if (NumberOfDisplays != System.Windows.Forms.Screen.AllScreens.Length)
                {
                    NumberOfDisplays = System.Windows.Forms.Screen.AllScreens.Length;
                    bool wasVisible = this.Visible;
                    bool wasAutoHidden = appBar.AutoHide;
                    // The auto-hide and visibility values captured before the screen change are
                    // assigned back after moving the bar to the configured screen.
                    appBar.DockingScreen = config.DisplayScreen;
                    appBar.AutoHide = wasAutoHidden;
                    this.Visible = wasVisible;
                    if (NumDisplaysChanged != null)
                    {
                        NumDisplaysChanged(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10036);
            }
        }


        /// <summary>
        /// Event handler on main form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {                
                // showHelpOnLoad is not set anywhere in this class, so the help file opens on load
                // only if something else sets it.
                if (showHelpOnLoad)
                {
                    Help.ShowHelp(this, helpProvider.HelpNamespace);
                }

                //Set Initial position and empty the template pane
                this._TemplatePanel.FlowDirection = FlowDirection.LeftToRight;
                this._TemplatePanel.WrapContents = true;
                this.tbTemplate.Panel.Controls.Add(this._TemplatePanel);
                this._TemplatePanel.Dock = DockStyle.Fill;
                this._TemplatePanel.Padding = new Padding(0, 5, 0, 5);
                ConfigureTemplateMsgNonSnippet();
                MatchCollection matches = Regex.Matches("Initialization", @"\[\[.*?\]\]");

                //Close Template Pane on Form Load
                this.tbTemplate.Open = false;                
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10037);
            }
        }

        /// <summary>
        /// Event Handler for when main form is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // ApplicationClosing is published before the configuration is written, so
                // subscribers can finish their own work while the form still exists.
                if (ApplicationClosing != null)
                {
                    ApplicationClosing(this, new EventArgs());
                }
                config.Width = this.Width + 14; // The mystery numbers 
                // The dock edge saved is read from the app bar itself, so an edge changed by
                // dragging is kept as well.
                config.DockPosition = DockingEdgesTranslator.Translate(appBar.DockingEdge);
                saveConfig();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10038);
            }
        }

        /// <summary>
        /// This method processes the NodeCollection that is passed to it.
        /// It's iterative for folders, and re-entrent for child folders.
        /// </summary>
        /// <param name="nodes"></param>
        private FolderNode _ProcessFolder(Folder folder)
        {
            // Builds a node for a folder and, recursively, for all of its descendants. Child
            // folders come first and show folder icons, then snippets, each with its menu. Callers
            // rely on that order, for example NewSubFolderHandler's insert index.
            IFileSnippetService fileSvc = WorkItem.Services.Get<IFileSnippetService>();
            FolderNode fNode = new FolderNode(folder);
            fNode.Tooltip = fileSvc.GetFolderPath(folder);
            fNode.ContextMenuStrip = this.folderTreeContextMenu;
            foreach (Folder ch in folder.ChildFolders)
            {
                FolderNode f = _ProcessFolder(ch);
                f.ShowFolderIcon = true;

                fNode.Nodes.Add(f);
            }
            foreach (Snippet sn in folder.Snippets)
            {
                SnipItNode sNode = new SnipItNode(sn);
                sNode.ContextMenuStrip = this.nodeContextMenu;
                fNode.Nodes.Add(sNode);
            }

            return fNode;
        }


        /// <summary>
        /// Method to handle Application activation in ALL situations
        /// (including pinned menus)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Entering the form with the mouse focuses it, so keyboard input reaches the tree
                // without a click.
                if (!this.Focused)
                {
                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10039);
            }
        }

        private void frmMain_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps the search box 50 pixels and each template field 20 pixels narrower than
                // the form, the same margins used when they are created.
                txtSearch.Size = new Size(this.Width - 50, txtSearch.Height);
                foreach (TextBox tb in this._TemplateFields.Values)
                {
                    tb.Width = this.Width - 20;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10040);
            }
        }

        /// <summary>
        /// Event handler for a tree node expanding
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeMain_AfterExpand(TreeControl sender, NodeEventArgs e)
        {
            try
            {
                // Folder and group expansions are added to ExpandedNodes by FullPath and saved
                // right away. Snippet nodes are skipped, and nothing is stored before Initialize
                // completes. A path already listed is not added again.
                if (!(e.Node is SnipItNode) && this._wasInitialized && (config != null))
                {
                    if (!(config.ExpandedNodes.Contains(e.Node.FullPath)))
                    {
                        config.ExpandedNodes.Add(e.Node.FullPath);
                        this.ConfigurationService.SaveConfiguration(this.config);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10041);
            }
        }

        /// <summary>
        /// Event handler for a tree node collapsing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void treeMain_AfterCollapse(TreeControl sender, NodeEventArgs e)
        {
            try
            {
                // Collapsing removes the node's path from ExpandedNodes and saves, so the folder
                // starts collapsed next session.
                if (this._wasInitialized && config != null && !(e.Node is SnipItNode))
                {
                    config.ExpandedNodes.Remove(e.Node.FullPath);
                    this.ConfigurationService.SaveConfiguration(this.config);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10042);
            }
        }

        /// <summary>
        /// Persists the configuration settings
        /// </summary>
        private void saveConfig()
        {
            ConfigurationService.SaveConfiguration(config);
        }

        /// <summary>
        /// Initialize the menus based on values from the config service
        /// </summary>
        private void initConfig()
        {
            try
            {
                // Applies the stored configuration in order: border, tree style, text size, docked
                // menus, width, search box width, then docking edge and screen. Left starts at the
                // display's width minus the form width, so a 1920-pixel screen and a 215-pixel
                // form give 1705.
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.StyleChangedHandler(this, new EventArgs<TreeControlStyles>(config.Style));
                this.TextSizeChangedHandler(this, new EventArgs<TextSize>(config.TextSize));
                this.IsDocked = true;
                this.Width = config.Width;
                txtSearch.Size = new Size(config.Width - 50, txtSearch.Height);
                this.Left = config.DisplayScreen.Bounds.Width - this.Width;
                // The app bar is docked on the configured edge and screen together, then the menu
                // direction and dock buttons are set to the opposite side.
                appBar.SetDockingEdgeAndScreen(DockingEdgesTranslator.Translate(config.DockPosition), config.DisplayScreen);
                if (config.DockPosition == DockingEdges.Right)
                {
                    mainContextMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Left;
                }
                else
                {
                    mainContextMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Right;
                }
                // The dock buttons are chosen from the app bar's actual edge rather than from
                // config, showing only the button for the side the bar is not on.
                if (appBar.DockingEdge == LogicNP.ShellObjects.DockingEdges.Left)
                {
                    this.btnDockLeft.Visible = false;
                    this.btnDockRight.Visible = true;
                }
                else
                {
                    this.btnDockLeft.Visible = true;
                    this.btnDockRight.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10043);
            }
        }

        /// <summary>
        /// Close Clicked on auto hidden form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close does not exit: the form is hidden and the app bar disposed, and the tray icon
            // stays. The Exit menu item and ExitCommand are the paths that really close the form.
            try
            {
                this.Hide();
                // The form is moved off-screen and the app bar disposed. The wasAppBarDisposed
                // flag makes showLanraFenToolStripMenuItem_Click build a new one. The balloon is
                // shown with a 2000 ms timeout.
                this.Location = new Point(-this.Width, -this.Height);
                appBar.AutoHide = true;
                appBar.Dispose();
                this.Hide();
                wasAppBarDisposed = true;
                notifyIcon.ShowBalloonTip(2000);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10044);
            }
        }

        /// <summary>
        /// Toggle Pinning 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTogglePin_Click(object sender, EventArgs e)
        {
            try
            {
                // AutoHide on means unpinned. Pinning turns auto-hide off, shows the pin button
                // and sets IsDocked true; unpinning does the reverse. The two buttons share this
                // handler, and only one is visible at a time.
                if (appBar.AutoHide)
                {
                    appBar.AutoHide = false;
                    btnTogglePin.Visible = true;
                    btnTogglePinOff.Visible = false;
                    IsDocked = true;
                }
                else
                {
                    appBar.AutoHide = true;
                    btnTogglePin.Visible = false;
                    btnTogglePinOff.Visible = true;
                    IsDocked = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10045);
            }
        }

        /// <summary>
        /// Event handler for the more button to switch to the 2nd shell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMore_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaving edit mode before activating the detail shell lets later tree selections
                // publish again.
                _IsInEditMode = false;
                if (ActivateDetailShell != null)
                {
                    ActivateDetailShell(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10046);
            }
        }


        /// <summary>
        /// Event from dock left button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDockLeft_Click(object sender, EventArgs e)
        {
            try
            {
                // Only publishes DockSideChanged with the chosen edge; DockChangedHandler receives
                // that topic and moves the bar.
                if (this.DockSideChanged != null)
                {
                    this.DockSideChanged(this, new EventArgs<DockingEdges>(DockingEdges.Left));
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10047);
            }
        }
        /// <summary>
        /// Event from dock right button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDockRight_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.DockSideChanged != null)
                {
                    this.DockSideChanged(this, new EventArgs<DockingEdges>(DockingEdges.Right));
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10048);
            }
        }

        /// <summary>
        /// On double-click or selections changing, open up the detail UI for
        /// the snippet that's been selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMain_AfterSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The designer starts with GroupClickExpand set to None; any selection change sets
                // it to Toggle.
                treeMain.GroupClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
                if (!_IsInEditMode)
                {
                    // Each node kind publishes its own topic: plain snippets (refreshed with
                    // EnsureUpTodate first), clipboard entries and Snipplr snippets. Each topic is
                    // raised only when it has subscribers and the node holds a snippet.
                    SnipItNode snipNode = this.treeMain.SelectedNode as SnipItNode;
                    if (snipNode != null && snipNode.Snippet != null && SnippetSelected != null)
                    {
                        snipNode.Snippet.EnsureUpTodate();
                        SnippetSelected(this, new EventArgs<Snippet>(snipNode.Snippet));                        
                    }

                    ClipboardNode clipNode = this.treeMain.SelectedNode as ClipboardNode;
                    if (clipNode != null && clipNode.Snippet != null && ClipboardSnippetSelected != null)
                    {
                        ClipboardSnippetSelected(this, new EventArgs<Snippet>(clipNode.Snippet));
                    }

                    SnipplrNode snipplrNode = this.treeMain.SelectedNode as SnipplrNode;
                    if (snipplrNode != null && snipplrNode.Snippet != null && SnipplrSnippetSelected != null)
                    {
                        SnipplrSnippetSelected(this, new EventArgs<Snippet>(snipplrNode.Snippet));
                    }

                    // Any node that holds a snippet also rebuilds the template panel from the
                    // current selection.
                    if (this.treeMain.SelectedNode is ISnippetContainer)
                    { 
                        ConfigureTemplateSnippet();
                    }

                    FolderNode folderNode = this.treeMain.SelectedNode as FolderNode;
                    if (folderNode != null && folderNode.Folder != null && FolderSelected != null)
                    {
                        if (this.firstFolderSelectionSkipped)
                        {
                            FolderSelected(this, new EventArgs<Folder>(folderNode.Folder));
                        }
                        else
                        {
                            this.firstFolderSelectionSkipped = true;
                            this.treeMain.DeselectAll();
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10049);
            }
        }

        /// <summary>
        /// Key Down handler on main tree - handle delete and return keys
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete, Return, Ctrl+C, Ctrl+X, Ctrl+V and F2 are mapped to work-item commands
                // or to expanding and collapsing. Other keys do nothing.
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        //Handle Node Deletions
                        FolderNode folderNode = this.treeMain.SelectedNode as FolderNode;
                        if (folderNode != null)
                        {
                            //If its a Folder
                            this.WorkItem.Commands["FolderDelete"].Execute();
                        }
                        else 
                        {
                            //If it's a snippet
                            SnipItNode snipNode = this.treeMain.SelectedNode as SnipItNode;
                            if (snipNode != null)
                            {
                                this.WorkItem.Commands["DeleteSnippet"].Execute();
                            }
                        }
                        break;

                    case Keys.Return:
                        //Handle Expanding and Folding With the Return Key
                        if (this.treeMain.SelectedNode != null && this.treeMain.SelectedNode.Nodes.Count > 0)
                        {
                            if (this.treeMain.SelectedNode.Expanded)
                            {
                                this.treeMain.SelectedNode.Collapse();
                            }
                            else
                            {
                                this.treeMain.SelectedNode.Expand();
                            }
                        }
                        break;

                    case Keys.C:
                    case Keys.X:
                        // ModifierKeys must equal Control exactly, so Ctrl+Shift+C is ignored.
                        // Ctrl+X runs the same copy commands as Ctrl+C, choosing the one that fits
                        // the node kind.
                        if (ModifierKeys != Keys.Control)
                            break;
                        SnipItNode itemNode = this.treeMain.SelectedNode as SnipItNode;
                        if (itemNode != null)
                        {
                            this.WorkItem.Commands["SnippetCopyToClipboard"].Execute();
                        }
                        ClipboardNode clipNode = this.treeMain.SelectedNode as ClipboardNode;
                        if (clipNode != null)
                        {
                            this.WorkItem.Commands["RecopyToClipboard"].Execute();
                        }
                        SnipplrNode snipplrNode = this.treeMain.SelectedNode as SnipplrNode;
                        if (snipplrNode != null)
                        {
                            this.WorkItem.Commands["CopySnipplrToClipboard"].Execute();
                        }
                        break;

                    case Keys.V:
                        if (ModifierKeys != Keys.Control)
                            break;
                        // Ctrl+V pastes only when a folder is selected.
                        FolderNode fNode = this.treeMain.SelectedNode as FolderNode;
                        if (fNode != null)
                        {
                            this.WorkItem.Commands["PasteSnippet"].Execute();
                        }
                        break;

                    case Keys.F2:
                        // F2 renames folders, or plain snippets that have a parent and are neither
                        // clipboard entries nor children of a search-results group.
                        if (this.treeMain.SelectedNode is FolderNode)
                        {
                            this.WorkItem.Commands["FolderRename"].Execute();
                        }
                        else if (this.treeMain.SelectedNode is SnipItNode && 
                            !(this.treeMain.SelectedNode is ClipboardNode) && 
                            this.treeMain.SelectedNode.Parent != null && 
                            !(this.treeMain.SelectedNode.Parent is SearchResultsNode))
                        {
                            this.WorkItem.Commands["SnippetRename"].Execute();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10050);
            }
        }

        /// <summary>
        /// Expands the node and walks up through its parents. The walk stops at the first node that
        /// is already expanded, so ancestors above such a node are not checked.
        /// </summary>
        private void ensureExpanded(Crownwood.DotNetMagic.Controls.Node n)
        {
            if (n != null && !n.Expanded)
            {
                n.Expand();
                ensureExpanded(n.Parent);
            }
        }

        /// <summary>
        /// Event fired to pop up context menus for tree nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMain_ShowContextMenuNode(TreeControl sender, CancelNodeEventArgs e)
        {
            try
            {
                // Right-clicking first selects the node and publishes its snippet or folder, so
                // commands run from the menu act on that item. The menu shown is the node's own
                // when it is a MenuedNode, and the client-area menu otherwise.
                e.Node.Select();
                SnipItNode snipNode = e.Node as SnipItNode;
                if (snipNode != null)
                {
                    if (SnippetSelected != null)
                        SnippetSelected(this, new EventArgs<Snippet>(snipNode.Snippet));
                }
                FolderNode fNode = e.Node as FolderNode;
                if (fNode != null)
                {
                    if (FolderSelected != null)
                        FolderSelected(this, new EventArgs<Folder>(fNode.Folder));
                }
                treeMain.ContextMenuNode = clientTreeContextMenu;
                MenuedNode menuNode = e.Node as MenuedNode;
                if (menuNode != null)
                {
                    treeMain.ContextMenuNode = menuNode.ContextMenuStrip;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10051);
            }
        }

        /// <summary>
        /// Eent Handler for double clicking on the tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeMain_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-click clears edit mode, publishes the current selection again as if it
                // had just changed, then asks for the detail shell.
                _IsInEditMode = false;
                this.treeMain_AfterSelectionChanged(this, new EventArgs());
                if (ActivateDetailShell != null)
                {
                    ActivateDetailShell(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10052);
            }
        }


        /// <summary>
        /// Method to check if folder node should be expanded or not
        /// </summary>
        /// <param name="nodes"></param>
        private void ExpandNodes(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        {
            // Expands every FolderNode whose path is saved and walks its children. It then
            // reapplies the configured text size, so a style change keeps the user's font size.
            foreach (Crownwood.DotNetMagic.Controls.Node n in nodes)
            {
                FolderNode f = n as FolderNode;
                if (f != null)
                {
                    if (config.ExpandedNodes.Contains(f.FullPath))
                    {
                        f.Expand();
                    }
                    ExpandNodes(f.Nodes);
                }
            }
            this.enableRemoval = true;
            this.TextSizeChangedHandler(this, new EventArgs<TextSize>(config.TextSize));
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The search box and button are disabled and an expanded, empty result group is
                // added. Search then runs later on the UI thread through BeginInvoke, so the group
                // is visible before the tree walk starts.
                this.txtSearch.Enabled = false;
                this.btnSearch.Enabled = false;
                SearchResults = new SearchResultsNode();
                SearchResults.ContextMenuStrip = this.searchResultsContextMenu;
                SearchResults.Text = this.txtSearch.Text;
                this.treeMain.Nodes.Add(SearchResults);
                SearchResults.Expand();
                // Search changes the tree and the search box, so it runs on the UI thread once
                // this handler has returned and the new group is shown.
                this.BeginInvoke(new MethodInvoker(Search));
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10053);
            }
        }

        private void Search()
        {
            try
            {
                // Walks the whole tree and then, if nothing matched, adds a single menu-less "No
                // Results Returned" node. The search controls are enabled again only after a
                // successful run.
                searchRecursive(treeMain.Nodes);
                if (SearchResults.Nodes.Count == 0)
                {
                    MenuedNode noResultsNode = new MenuedNode();
                    noResultsNode.Text = "No Results Returned";
                    noResultsNode.ContextMenuStrip = null;
                    SearchResults.Nodes.Add(noResultsNode);
                }
                txtSearch.Enabled = true;
                btnSearch.Enabled = true;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10054);
            }
        }

        private void searchRecursive(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        {
            for (int ndx = 0; ndx < nodes.Count; ndx++)
            {
                Crownwood.DotNetMagic.Controls.Node nd = nodes[ndx];
                // Result groups are never searched, so earlier results are not found again. The
                // group titled "Clipboard History" is skipped when ExcludeClipboardSearchResults
                // is set.
                if (nd.Nodes.Count > 0 && !(nd is SearchResultsNode))
                {
                    if (!this.config.ExcludeClipboardSearchResults || nd.Text != "Clipboard History")
                    {
                        this.searchRecursive(nd.Nodes);
                    }
                }
                ISnippetContainer snipCont = nd as ISnippetContainer;
                if (snipCont != null)
                {
                    Snippet sn = snipCont.Snippet;
                    if (sn != null)
                    {
                        // A snippet matches when the search text appears, ignoring case, in its
                        // description, preview, category or tags. It also matches its ID written
                        // as 32 hex digits without hyphens, compared with the query after hyphens
                        // are removed, so a hyphenated ID also matches. Null fields count as no
                        // match.
                        if ((sn.Description == null || sn.Description.IndexOf(txtSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1) &&
                            (sn.PreviewText == null || sn.PreviewText.IndexOf(txtSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1) &&
                            (sn.Category == null || sn.Category.IndexOf(txtSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1) &&
                            (sn.TagString == null || sn.TagString.IndexOf(txtSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1) &&
                            (sn.ID == null || sn.ID.ToString("N").IndexOf(txtSearch.Text.Replace("-", ""), StringComparison.CurrentCultureIgnoreCase) == -1))
                            continue;
                        MenuedNode resultNode = null;
                        // The result node has the same type as the snippet's original container
                        // and gets that kind's search-result menu. Its DragOverEffect is None, so
                        // results cannot take drops.
                        if (sn.Container is SnipItNode)
                        {
                            resultNode = new SnipItNode(sn);
                            resultNode.ContextMenuStrip = resultContextMenu;
                        }
                        if (sn.Container is ClipboardNode)
                        {
                            resultNode = new ClipboardNode(sn);
                            resultNode.ContextMenuStrip = clipboardContextMenu;
                        }
                        if (sn.Container is SnipplrNode)
                        {
                            resultNode = new SnipplrNode(sn);
                            resultNode.ContextMenuStrip = snipplrSearchResultContextMenu;
                        }
                        if (resultNode != null)
                        {
                            resultNode.DragOverEffect = DragDropEffects.None;
                            this.SearchResults.Nodes.Add(resultNode);
                        }
                    }
                }
            }
        }

        private void closeSearchResultMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This item sits on the results-group menu, so the selected node is the group; its
                // children are cleared and the group removed from the top level.
                this.treeMain.SelectedNode.Nodes.Clear();
                this.treeMain.Nodes.Remove(this.treeMain.SelectedNode);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10055);
            }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in the search box starts the same search as the button.
                if (e.KeyCode == Keys.Return)
                {
                    btnSearch_Click(sender, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10056);
            }
        }

        /// <summary>
        /// Event Handler for the Search box being clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicking the box selects its text, such as the initial hint, so typing replaces
                // it.
                txtSearch.SelectAll();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10057);
            }
        }

        private void searchSnipplrToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens a search on the Snipplr site for the selected node's text, escaped for use
                // in a URL; null text is searched as empty.
                Process.Start(string.Format("http://snipplr.com/search.php?q={0}", Uri.EscapeDataString(treeMain.SelectedNode.Text ?? string.Empty)));
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10058);
            }
        }

        private void closeLanraFenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the tray icon, then runs ExitCommand, which closes the form through
                // ExitHandler.
                notifyIcon.Visible = false;
                WorkItem.Commands["ExitCommand"].Execute();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10059);
            }
        }

        private void showLanraFenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // After btnClose_Click disposed the app bar, a new one is built with the same
                // event hook, edges and resize setting as the designer. It is docked on the saved
                // edge and screen and attached to the form.
                if (wasAppBarDisposed ||appBar == null)
                {
                    appBar = new ShellAppBar(components);
                    appBar.DockingEdgeChanged += new System.EventHandler(this.appBar_DockingEdgeChanged);
                    appBar.AllowedDragDockingEdges = DragDockingEdges.Left | DragDockingEdges.Right;
                    appBar.AllowResize = true;
                    wasAppBarDisposed = false;
                    appBar.SetDockingEdgeAndScreen(DockingEdgesTranslator.Translate(config.DockPosition), config.DisplayScreen);
                    if (appBar.HostForm == null)
                    {
                        appBar.HostForm = this;
                    }
                }
                if (config == null)
                {
                    config = ConfigurationService.GetConfiguration();
                }
                btnTogglePin.Visible = true;
                btnTogglePinOff.Visible = false;

                // A width under 20 pixels is reset to 200 before the bar is shown pinned
                // (auto-hide off).
                if (this.Width < 20)
                {
                    this.Width = 200;
                }
                appBar.AutoHide = false;

                this.Visible = true;

                bool locateDisplay = false;
                int counter = 0;
                // The display index is worked out by finding the app bar's screen in
                // Screen.AllScreens. If the screen is gone, the bar moves to the primary screen,
                // index 0 is stored and NumDisplaysChanged is published.
                foreach (Screen s in  Screen.AllScreens)
                {
                    if (appBar.DockingScreen == s)
                    {
                        locateDisplay = true;
                        config.DisplayIndex = counter;
                        break;
                    }
                    counter++;
                }
                if (!locateDisplay)
                {
                    //use the primary display
                    appBar.DockingScreen = Screen.PrimaryScreen;
                    config.DisplayIndex = 0;
                    if (NumDisplaysChanged != null)
                    {
                        NumDisplaysChanged(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                // This method can run from the tray icon or from WndProc before Initialize has set
                // ExceptionService, so a message box is used when no service is available.
                if (ExceptionService != null)
                {
                    ExceptionService.HandleException(ex, 10060);
                }
                else
                {
                    string msg = "There was a fatal error. Exception Service unavailable. Real Exception: " + ex.Message;
                    if (ex.InnerException != null)
                    {
                        msg += ", inner exception: " + ex.InnerException.Message;
                    }
                    MessageBox.Show(msg,  "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-clicking the tray icon shows the bar the same way as the tray menu's show
                // item.
                showLanraFenToolStripMenuItem_Click(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 10061);
            }
        }

        private void newSnippetCollectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WorkItem.Commands["NewCollection"].Execute();
        }

        /// <summary>
        /// Clears both cached template values and the current field boxes. Fields already shown
        /// stay in the panel until the next snippet selection rebuilds it.
        /// </summary>
        private void clearCachedValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._TemplateValues.Clear();
            this._TemplateFields.Clear();
        }

        private void appBar_DockingEdgeChanged(object sender, EventArgs e)
        {
            // Runs when the app bar's edge changes, including by dragging. It updates the dock
            // buttons, menu direction and config.DockPosition but does not save; the new edge is
            // written on close or by the next save.
            if (appBar.DockingEdge == LogicNP.ShellObjects.DockingEdges.Left)
            {
                this.btnDockLeft.Visible = false;
                this.btnDockRight.Visible = true;
                config.DockPosition = DockingEdges.Left;
                mainContextMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Right;
            }
            else
            {
                this.btnDockLeft.Visible = true;
                this.btnDockRight.Visible = false;
                config.DockPosition = DockingEdges.Right;
                mainContextMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Left;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton btnTogglePin;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnTogglePinOff;
        private LanraFen.UI.Controls.AppBarContextMenuStrip clientTreeContextMenu;
        private LanraFen.UI.Controls.AppBarContextMenuStrip folderTreeContextMenu;
        private System.Windows.Forms.ToolStripButton btnMore;
        private LanraFen.UI.Controls.AppBarContextMenuStrip mainContextMenu;
        private LanraFen.UI.Controls.AppBarContextMenuStrip clipboardContextMenu;
        private System.Windows.Forms.ToolStripButton btnDockLeft;
        private System.Windows.Forms.ToolStripButton btnDockRight;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolStrip toolStripSearch;
        private System.Windows.Forms.ToolStripTextBox txtSearch;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private LanraFen.UI.Controls.AppBarContextMenuStrip searchResultsContextMenu;
        private LanraFen.UI.Controls.AppBarContextMenuStrip resultContextMenu;
        /// <summary>
        /// Replaced by showLanraFenToolStripMenuItem_Click after btnClose_Click disposes it.
        /// </summary>
        public LogicNP.ShellObjects.ShellAppBar appBar;
        private LanraFen.UI.Controls.AppBarContextMenuStrip nodeContextMenu;
        /// <summary>
        /// Tray icon that stays visible while the bar is closed. Its balloon is shown by
        /// btnClose_Click, and its menu offers show and exit.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyIconContextMenu;
        private System.Windows.Forms.ToolStripMenuItem showLanraFenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem closeLanraFenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private LanraFen.UI.Controls.AppBarContextMenuStrip snipplrContextMenu;
        private LanraFen.UI.Controls.AppBarContextMenuStrip snipplrFolderContextMenu;
        private System.Windows.Forms.ToolStripMenuItem searchSnipplrToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newSnippetCollectionToolStripMenuItem;
        private LanraFen.UI.Controls.AppBarContextMenuStrip snipplrSearchResultContextMenu;
        private LanraFen.UI.Controls.AppBarContextMenuStrip clipboardFolderContextMenu;
        /// <summary>
        /// Sliding bar that holds _TemplatePanel; ConfigureTemplate methods set its panel height
        /// and reopen it when open.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.SlidingTitleBar tbTemplate;
        /// <summary>
        /// Main tree. All node, group and drag events are wired to this class's handlers in
        /// InitializeComponent.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TreeControl treeMain;
        /// <summary>
        /// Menu on the template bar with the item that clears cached template values.
        /// </summary>
        private LanraFen.UI.Controls.AppBarContextMenuStrip configureContextMenu;
        private System.Windows.Forms.ToolStripMenuItem clearCachedValuesToolStripMenuItem;

        /// <summary>
        /// Disposes the designer components container, which owns the app bar, the tray icon and
        /// the tray menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The app bar starts on the right edge and is attached to this
        /// form; the tree starts with GroupClickExpand None; and GroupDragOver shares the node
        /// drag-over handler. Controls are added tree first and toolbar last, which sets their
        /// docking order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanraFenShell));
            this.appBar = new LogicNP.ShellObjects.ShellAppBar(this.components);
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnMore = new System.Windows.Forms.ToolStripButton();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnTogglePinOff = new System.Windows.Forms.ToolStripButton();
            this.btnTogglePin = new System.Windows.Forms.ToolStripButton();
            this.btnDockLeft = new System.Windows.Forms.ToolStripButton();
            this.btnDockRight = new System.Windows.Forms.ToolStripButton();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolStripSearch = new System.Windows.Forms.ToolStrip();
            this.txtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showLanraFenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeLanraFenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbTemplate = new Crownwood.DotNetMagic.Controls.SlidingTitleBar();
            this.configureContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.clearCachedValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeMain = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.nodeContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.clientTreeContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.newSnippetCollectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderTreeContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.mainContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.clipboardContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.searchResultsContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.searchSnipplrToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resultContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.snipplrContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.snipplrFolderContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.snipplrSearchResultContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            this.clipboardFolderContextMenu = new LanraFen.UI.Controls.AppBarContextMenuStrip();
            ((System.ComponentModel.ISupportInitialize)(this.appBar)).BeginInit();
            this.toolStripMain.SuspendLayout();
            this.toolStripSearch.SuspendLayout();
            this.notifyIconContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTemplate)).BeginInit();
            this.configureContextMenu.SuspendLayout();
            this.clientTreeContextMenu.SuspendLayout();
            this.searchResultsContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // appBar
            // 
            this.appBar.AllowedDragDockingEdges = LogicNP.ShellObjects.DragDockingEdges.Left | LogicNP.ShellObjects.DragDockingEdges.Right;
            this.appBar.AllowResize = true;
            this.appBar.DockingEdge = LogicNP.ShellObjects.DockingEdges.Right;
            this.appBar.DockingEdgeChanged += new System.EventHandler(this.appBar_DockingEdgeChanged);
            this.appBar.HostForm = this;
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.Color.White;
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMore,
            this.btnClose,
            this.btnTogglePinOff,
            this.btnTogglePin,
            this.btnDockLeft,
            this.btnDockRight});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripMain.Size = new System.Drawing.Size(215, 25);
            this.toolStripMain.TabIndex = 0;
            this.toolStripMain.Text = "LanraFen";
            // 
            // btnMore
            // 
            this.btnMore.BackColor = System.Drawing.Color.White;
            this.btnMore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMore.Image = LanraFen.Infrastructure.Shell.Properties.Resources.logoMenue1;
            this.btnMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnMore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(104, 22);
            this.btnMore.ToolTipText = "View Snippet Explorer";
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClose.Image = LanraFen.Infrastructure.Shell.Properties.Resources.close_icon;
            this.btnClose.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 22);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnTogglePinOff
            // 
            this.btnTogglePinOff.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnTogglePinOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTogglePinOff.Image = LanraFen.Infrastructure.Shell.Properties.Resources.unpin;
            this.btnTogglePinOff.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnTogglePinOff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTogglePinOff.Name = "btnTogglePinOff";
            this.btnTogglePinOff.Size = new System.Drawing.Size(23, 22);
            this.btnTogglePinOff.Text = "Pin";
            this.btnTogglePinOff.Visible = false;
            this.btnTogglePinOff.Click += new System.EventHandler(this.btnTogglePin_Click);
            // 
            // btnTogglePin
            // 
            this.btnTogglePin.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnTogglePin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTogglePin.Image = LanraFen.Infrastructure.Shell.Properties.Resources.pin;
            this.btnTogglePin.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnTogglePin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTogglePin.Name = "btnTogglePin";
            this.btnTogglePin.Size = new System.Drawing.Size(23, 22);
            this.btnTogglePin.Text = "Unpin";
            this.btnTogglePin.Click += new System.EventHandler(this.btnTogglePin_Click);
            // 
            // btnDockLeft
            // 
            this.btnDockLeft.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnDockLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDockLeft.Image = LanraFen.Infrastructure.Shell.Properties.Resources.back_icon;
            this.btnDockLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDockLeft.Name = "btnDockLeft";
            this.btnDockLeft.Size = new System.Drawing.Size(23, 22);
            this.btnDockLeft.Text = "<";
            this.btnDockLeft.ToolTipText = "Dock Left";
            this.btnDockLeft.Visible = false;
            this.btnDockLeft.Click += new System.EventHandler(this.btnDockLeft_Click);
            // 
            // btnDockRight
            // 
            this.btnDockRight.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnDockRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDockRight.Image = LanraFen.Infrastructure.Shell.Properties.Resources.forward_icon;
            this.btnDockRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDockRight.Name = "btnDockRight";
            this.btnDockRight.Size = new System.Drawing.Size(23, 22);
            this.btnDockRight.Text = ">";
            this.btnDockRight.ToolTipText = "Dock Right";
            this.btnDockRight.Visible = false;
            this.btnDockRight.Click += new System.EventHandler(this.btnDockRight_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "lanrafen.chm";
            // 
            // toolStripSearch
            // 
            this.toolStripSearch.BackColor = System.Drawing.Color.White;
            this.toolStripSearch.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripSearch.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSearch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtSearch,
            this.btnSearch});
            this.toolStripSearch.Location = new System.Drawing.Point(0, 539);
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.Size = new System.Drawing.Size(215, 25);
            this.toolStripSearch.TabIndex = 5;
            this.toolStripSearch.Text = "toolStrip1";
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.SystemColors.Window;
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSearch.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(116, 25);
            this.txtSearch.Text = "Search Snippets...";
            this.txtSearch.ToolTipText = "Search Terms";
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.Click += new System.EventHandler(this.txtSearch_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSearch.Image = LanraFen.Infrastructure.Shell.Properties.Resources.search_icon;
            this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(23, 22);
            this.btnSearch.ToolTipText = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "LanraFen is still running";
            this.notifyIcon.BalloonTipTitle = "LanraFen";
            this.notifyIcon.ContextMenuStrip = this.notifyIconContextMenu;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "LanraFen";
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // notifyIconContextMenu
            // 
            this.notifyIconContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showLanraFenToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeLanraFenToolStripMenuItem});
            this.notifyIconContextMenu.Name = "notifyIconContextMenu";
            this.notifyIconContextMenu.Size = new System.Drawing.Size(161, 54);
            // 
            // showLanraFenToolStripMenuItem
            // 
            this.showLanraFenToolStripMenuItem.Name = "showLanraFenToolStripMenuItem";
            this.showLanraFenToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.showLanraFenToolStripMenuItem.Text = "Show LanraFen";
            this.showLanraFenToolStripMenuItem.Click += new System.EventHandler(this.showLanraFenToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
            // 
            // closeLanraFenToolStripMenuItem
            // 
            this.closeLanraFenToolStripMenuItem.Name = "closeLanraFenToolStripMenuItem";
            this.closeLanraFenToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.closeLanraFenToolStripMenuItem.Text = "Exit";
            this.closeLanraFenToolStripMenuItem.Click += new System.EventHandler(this.closeLanraFenToolStripMenuItem_Click);
            // 
            // tbTemplate
            // 
            this.tbTemplate.ContextMenuStrip = this.configureContextMenu;
            this.tbTemplate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbTemplate.GradientDirection = Crownwood.DotNetMagic.Controls.GradientDirection.TopToBottom;
            this.tbTemplate.Image = LanraFen.Infrastructure.Shell.Properties.Resources.Preferences2;
            this.tbTemplate.Length = 26;
            this.tbTemplate.Location = new System.Drawing.Point(0, 487);
            this.tbTemplate.MouseOverColor = System.Drawing.Color.Empty;
            this.tbTemplate.Name = "tbTemplate";
            // 
            // tbTemplate.Panel
            // 
            this.tbTemplate.Panel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tbTemplate.Panel.Location = new System.Drawing.Point(0, 26);
            this.tbTemplate.Panel.Name = "";
            this.tbTemplate.Panel.Size = new System.Drawing.Size(213, 24);
            this.tbTemplate.Panel.TabIndex = 1;
            this.tbTemplate.Size = new System.Drawing.Size(215, 52);
            this.tbTemplate.SlideSteps = 10;
            this.tbTemplate.TabIndex = 12;
            this.tbTemplate.Text = "Configure Snippet";
            this.tbTemplate.TitleFont = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // configureContextMenu
            // 
            this.configureContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configureContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearCachedValuesToolStripMenuItem});
            this.configureContextMenu.Name = "resultContextMenu";
            this.configureContextMenu.Size = new System.Drawing.Size(205, 26);
            // 
            // clearCachedValuesToolStripMenuItem
            // 
            this.clearCachedValuesToolStripMenuItem.Name = "clearCachedValuesToolStripMenuItem";
            this.clearCachedValuesToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.clearCachedValuesToolStripMenuItem.Text = "Clear Cached Values";
            this.clearCachedValuesToolStripMenuItem.Click += new System.EventHandler(this.clearCachedValuesToolStripMenuItem_Click);
            // 
            // treeMain
            // 
            this.treeMain.AllowDrop = true;
            this.treeMain.AutoEdit = false;
            this.treeMain.ContextMenuNode = this.nodeContextMenu;
            this.treeMain.ContextMenuSpace = this.clientTreeContextMenu;
            this.treeMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeMain.ExtendToRight = true;
            this.treeMain.FocusNode = null;
            this.treeMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeMain.GroupClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.None;
            this.treeMain.GroupDoubleClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
            this.treeMain.HotBackColor = System.Drawing.Color.Empty;
            this.treeMain.HotForeColor = System.Drawing.Color.Empty;
            this.treeMain.IgnoreEnsureDisplayedH = true;
            this.treeMain.IgnoreEnsureDisplayedV = true;
            this.treeMain.LabelEdit = false;
            this.treeMain.Location = new System.Drawing.Point(0, 25);
            this.treeMain.Name = "treeMain";
            this.treeMain.SelectedNode = null;
            this.treeMain.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.treeMain.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeMain.Size = new System.Drawing.Size(215, 462);
            this.treeMain.TabIndex = 13;
            this.treeMain.UseHotFontStyle = true;
            this.treeMain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeMain_KeyDown);
            this.treeMain.NodeDragDrop += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.treeMain_NodeDragDrop);
            this.treeMain.AfterExpand += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeMain_AfterExpand);
            this.treeMain.DoubleClick += new System.EventHandler(this.treeMain_DoubleClick);
            this.treeMain.AfterSelectionChanged += new System.EventHandler(this.treeMain_AfterSelectionChanged);
            this.treeMain.ClientDragOver += new System.Windows.Forms.DragEventHandler(this.treeMain_ClientDragOver);
            this.treeMain.ShowContextMenuNode += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.treeMain_ShowContextMenuNode);
            this.treeMain.NodeDragOver += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.treeMain_NodeDragOver);
            this.treeMain.NodeDrag += new Crownwood.DotNetMagic.Controls.StartDragEventHandler(this.treeMain_NodeDrag);
            this.treeMain.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeMain_AfterCollapse);
            this.treeMain.GroupDragOver += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.treeMain_NodeDragOver);
            this.treeMain.GroupDragDrop += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.treeMain_GroupDragDrop);
            // 
            // nodeContextMenu
            // 
            this.nodeContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeContextMenu.Name = "nodeContextMenu";
            this.nodeContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // clientTreeContextMenu
            // 
            this.clientTreeContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clientTreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newSnippetCollectionToolStripMenuItem});
            this.clientTreeContextMenu.Name = "clientTreeContextMenu";
            this.clientTreeContextMenu.Size = new System.Drawing.Size(220, 26);
            // 
            // newSnippetCollectionToolStripMenuItem
            // 
            this.newSnippetCollectionToolStripMenuItem.Name = "newSnippetCollectionToolStripMenuItem";
            this.newSnippetCollectionToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.newSnippetCollectionToolStripMenuItem.Text = "New Snippet Collection";
            this.newSnippetCollectionToolStripMenuItem.Click += new System.EventHandler(this.newSnippetCollectionToolStripMenuItem_Click);
            // 
            // folderTreeContextMenu
            // 
            this.folderTreeContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.folderTreeContextMenu.Name = "folderTreeContextMenu";
            this.folderTreeContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // mainContextMenu
            // 
            this.mainContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mainContextMenu.Name = "mainContextMenu";
            this.mainContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // clipboardContextMenu
            // 
            this.clipboardContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clipboardContextMenu.Name = "clipboardContextMenu";
            this.clipboardContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // searchResultsContextMenu
            // 
            this.searchResultsContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchResultsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchSnipplrToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.searchResultsContextMenu.Name = "searchResultsContextMenu";
            this.searchResultsContextMenu.Size = new System.Drawing.Size(165, 48);
            // 
            // searchSnipplrToolStripMenuItem
            // 
            this.searchSnipplrToolStripMenuItem.Name = "searchSnipplrToolStripMenuItem";
            this.searchSnipplrToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.searchSnipplrToolStripMenuItem.Text = "Search Snipplr";
            this.searchSnipplrToolStripMenuItem.Click += new System.EventHandler(this.searchSnipplrToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeSearchResultMenuItem_Click);
            // 
            // resultContextMenu
            // 
            this.resultContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.resultContextMenu.Name = "resultContextMenu";
            this.resultContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // snipplrContextMenu
            // 
            this.snipplrContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.snipplrContextMenu.Name = "clipboardContextMenu";
            this.snipplrContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // snipplrFolderContextMenu
            // 
            this.snipplrFolderContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.snipplrFolderContextMenu.Name = "clipboardContextMenu";
            this.snipplrFolderContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // snipplrSearchResultContextMenu
            // 
            this.snipplrSearchResultContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.snipplrSearchResultContextMenu.Name = "clipboardContextMenu";
            this.snipplrSearchResultContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // clipboardFolderContextMenu
            // 
            this.clipboardFolderContextMenu.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clipboardFolderContextMenu.Name = "clipboardContextMenu";
            this.clipboardFolderContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // LanraFenShell
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(215, 564);
            this.ControlBox = false;
            this.Controls.Add(this.treeMain);
            this.Controls.Add(this.tbTemplate);
            this.Controls.Add(this.toolStripSearch);
            this.Controls.Add(this.toolStripMain);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LanraFenShell";
            this.ShowIcon = false;
            this.Text = "LanraFen";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.MouseEnter += new System.EventHandler(this.frmMain_MouseEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.appBar)).EndInit();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.toolStripSearch.ResumeLayout(false);
            this.toolStripSearch.PerformLayout();
            this.notifyIconContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbTemplate)).EndInit();
            this.configureContextMenu.ResumeLayout(false);
            this.clientTreeContextMenu.ResumeLayout(false);
            this.searchResultsContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
