/*
 * Wires the snippet explorer module into the shell through the Composite UI Application Block. Run
 * registers two advanced-settings providers, creates the detail shell window, adds File, View,
 * Options and Help menu items and toolbar buttons, and then creates the content, details, folder,
 * detail-workspace and welcome views. After setup, command handlers and event-broker subscriptions
 * decide which view the main window workspace shows. They also switch the Save, Cancel Edit and
 * Delete commands on and off as snippets are selected, edited, saved, deleted, pasted or dropped.
 * The handlers share several fields: the selected snippet, the selected folder, a pending drop
 * index and a flag for whether the tabbed detail workspace exists. Option changes are saved
 * through the configuration service and announced to other modules as global events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using LanraFen.Infrastructure.Interface;
using LanraFen.Infrastructure.Library.UI;
using LanraFen.DetailUI.Services;
using LanraFen.DetailUI.AdvancedSettingProviders;
using LanraFen.UI.Controls;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// Every handler below reaches services, smart parts, workspaces and commands through the
    /// inherited WorkItem, so none of them can do anything useful before WorkItem is available.
    /// </summary>
    public class ModuleController : LanraFen.Infrastructure.Interface.WorkItemController
    {
        #region Message to Module

        #region IDs

        /// <summary>
        /// Keys under which smart parts are added in SetupWorkspaces and AddViews and later fetched
        /// again by the handlers. An add and its later Get must use the same constant, otherwise
        /// the handlers look up a view that was never registered under that key.
        /// </summary>
        private const string _DetailShellID = "DetailShell";
        private const string _DetailWorkSpaceID = "DetailWorkspaceID";
        private const string _ContentViewID = "ContentViewID";
        private const string _DetailViewID = "DetailViewID";
        private const string _WelcomeViewID = "WelcomeViewID";
        private const string _FolderViewID = "FolderViewID";
        #endregion

        #region Events

        /// <summary>
        /// Fires to prompt the shell to add the detail workspace and its tabs.
        /// </summary>
        [EventPublication("LoadTabs", PublicationScope.Global)]
        public event EventHandler LoadTabs;
        
        /// <summary>
        /// This event is published to tell the other modules to clear their current selection.
        /// </summary>       
        [EventPublication("DeselectAll", PublicationScope.Global)]
        public event EventHandler DeselectAll;
        
        
        /// <summary>
        /// This event is published once a new Snippet is created to notify all other modules that a snippet has been created.
        /// </summary>        
        [EventPublication("SnippetCreated", PublicationScope.Global)]
        public event EventHandler<EventArgs<Snippet>> SnippetCreated;

        /// <summary>
        /// This event is published to reselect the current snippet after it has been saved or its edit has been cancelled.
        /// </summary>       
        [EventPublication("SnippetSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Snippet>> SnippetSelected;

        /// <summary>
        /// This event is published once the module is notified that a new snippet collection has been selected from the file menu.
        /// </summary>       
        [EventPublication("AddSnippetCollection", PublicationScope.Global)]
        public event EventHandler<EventArgs<Folder>> SnippetCollectionAdded;

        /// <summary>
        /// This event is published once the module recieves notification that a snippet has been added or changed in a folder.
        /// </summary>       
        [EventPublication("RefreshFolder", PublicationScope.Global)]
        public event EventHandler<EventArgs<Folder>> RefreshFolder;

        /// <summary>
        /// This event is fired when the Toolbar Lock status has changed.
        /// </summary>
        [EventPublication("LockToolbarChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> LockToolbarChanged;

        /// <summary>
        /// This event is fired when dock has changed.
        /// </summary>
        [EventPublication("DockChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<DockingEdges>> DockChanged;

        /// <summary>
        /// This event is fired when the display has changed.
        /// </summary>      
        [EventPublication("ScreenChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<int>> ScreenChanged;

        /// <summary>
        /// This event is fired when the style has changed
        /// </summary>
        [EventPublication("StyleChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<TreeControlStyles>> StyleChanged;

        /// <summary>
        /// This event is fired when the text size has changed
        /// </summary>
        [EventPublication("TextSizeChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<TextSize>> TextSizeChanged;

        #endregion

        #region Private Accessors

        /// <summary>
        /// Assigned first in Run, before any other setup step that could throw into a catch block
        /// that reports through it.
        /// </summary>
        public IExceptionService ExceptionService
        {
            get { return _ExceptionService; }
            set { _ExceptionService = value; }
        }

        /// <summary>
        /// Null means the editor holds a snippet that has never been saved, and SaveSnippetHandler
        /// then creates one in SelectedFolder. SelectedSnippetChanged sets it, and
        /// NewSnippetHandler clears it. CancelSnippetHandler and the DeleteSnippet command read it.
        /// </summary>
        public Snippet SelectedSnippet
        {
            get { return _SelectedSnippet; }
            set { _SelectedSnippet = value; }
        }

        /// <summary>
        /// Folder that receives new snippets when they are first saved. FoldersInitialized sets it
        /// to the first loaded folder. SelectedFolderChanged replaces it only while Cancel Edit is
        /// not enabled.
        /// </summary>
        public Folder SelectedFolder
        {
            get { return _SelectedFolder; }
            set { _SelectedFolder = value; }
        }

        #endregion

        #region Private Dynamic Members

        /// <summary>
        /// These items are kept as fields because handlers return to them later. displayMenuItem is
        /// emptied and refilled per screen, the dockMenuItem children get their check marks moved
        /// on DockChanged, and the style and text-size children are all unchecked before one is
        /// checked again.
        /// </summary>
        private ToolStripMenuItem displayMenuItem = new ToolStripMenuItem("Monitor");
        private ToolStripMenuItem dockMenuItem = new ToolStripMenuItem("Dock To Side");
        private ToolStripMenuItem lockMenuItem = new ToolStripMenuItem("Lock the Toolbar");
        private ToolStripMenuItem styleMenuItem = new ToolStripMenuItem("Style");
        private ToolStripMenuItem textSizeMenuItem = new ToolStripMenuItem("Text Size");
        private ToolStripMenuItem startUpMenuItem = new ToolStripMenuItem("Start Up");
        private ToolStripMenuItem startUpAuto = new ToolStripMenuItem("Start When Windows Starts");
        private ToolStripMenuItem startUpMinimized = new ToolStripMenuItem("Start with Snippet Explorer Minimized");
        /// <summary>
        /// The four auto-comment items are kept so the toggle handlers can copy each saved flag
        /// back into its check mark after flipping it.
        /// </summary>
        private ToolStripMenuItem autoCommentMenu = new ToolStripMenuItem("Auto Comments");
        private ToolStripMenuItem autoCommentID = new ToolStripMenuItem("Comment Snippet ID (Guid)");
        private ToolStripMenuItem autoCommentReferenceUrl = new ToolStripMenuItem("Comment Reference Url");
        private ToolStripMenuItem autoCommentUser = new ToolStripMenuItem("Comment User");
        private ToolStripMenuItem autoCommentDate = new ToolStripMenuItem("Comment Date Time");
        private IExceptionService _ExceptionService;
        private Snippet _SelectedSnippet;
        private Folder _SelectedFolder;
        #endregion

        #endregion

        /// <summary>
        /// Any exception in a setup step skips the remaining steps and is reported with code 50000.
        /// Steps that already ran stay in place, so a failure partway through can leave some menus
        /// added and the views missing.
        /// </summary>
        public override void Run()
        {
            try
            {
                // Fetched before everything else because every catch block in this class,
                // including the one at the end of Run, reports through this service.
                ExceptionService = WorkItem.Services.Get<IExceptionService>();

                IAdvancedSettingsProviderService settingsService = WorkItem.Services.Get<IAdvancedSettingsProviderService>();
                // Two providers are registered with the advanced settings service, each under a
                // display name that is passed as the first argument.
                settingsService.RegisterProvider("Explorer", new ExplorerProvider());                
                settingsService.RegisterProvider("Automatic Comments", new AutoCommentProvider());

                // Menus and toolbar are extended before AddViews creates the views. ExtendToolbar
                // finishes by disabling Save, Delete and Cancel Edit, so no per-snippet action is
                // available until a snippet is selected or edited.
                SetupWorkspaces();
                ExtendFileMenu();
                ExtendToolbar();
                ExtendViewMenu();
                ExtendOptionsMenu();
                ExtendHelpMenu();
                AddViews();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50000);
            }
        }

        #region Run Setup

        /// <summary>
        /// Sets up workspaces for future use.
        /// </summary>
        private void SetupWorkspaces()
        {
            // The window workspace is registered under a fixed name so that both this method and
            // DetailShellActivated can show the same shell in it by that key.
            WorkItem.Workspaces.AddNew<WindowWorkspace>("WindowWorkspace");
            // The shell is created once, here, under _DetailShellID. DetailShellActivated later
            // fetches this same instance by ID rather than making a new one.
            DetailShell shell = WorkItem.SmartParts.AddNew<DetailShell>(_DetailShellID);

            WindowSmartPartInfo info = new WindowSmartPartInfo();
            info.Description = "LanraFen - Snippet Explorer";
            info.Title = "LanraFen - Snippet Explorer";
            info.Icon = DetailUI.Properties.Resources.CutIcon;

            IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig curConfig = configService.GetConfiguration();

            // With StartUpMinimized set, the shell is created but not shown, so it has no
            // ParentForm yet. DetailShellActivated detects that case and shows the shell at that
            // point, placed at the top-left of the configured screen.
            if (!curConfig.StartUpMinimized)
                WorkItem.Workspaces["WindowWorkspace"].Show(shell, info);
        }

        #region Extend Menu

        #region FileMenu

        /// <summary>
        /// Adds to the shared FileMenu site in display order: Home, then New Snippet and New
        /// Snippet Collection, then Save, Cancel Edit and Delete, then Exit. Separators divide the
        /// groups, and each item is then bound to a named command.
        /// </summary>
        private void ExtendFileMenu()
        {
            ToolStripMenuItem homeMenu = new ToolStripMenuItem("Home");
            ToolStripSeparator fileSeperator1 = new ToolStripSeparator();

            ToolStripMenuItem newSnippetMenu = new ToolStripMenuItem("New Snippet");
            ToolStripMenuItem newCollectionMenu = new ToolStripMenuItem("New Snippet Collection");
            ToolStripSeparator fileSeperator2 = new ToolStripSeparator();

            ToolStripMenuItem saveSnippetMenu = new ToolStripMenuItem("&Save Snippet");
            ToolStripMenuItem cancelSnippetMenu = new ToolStripMenuItem("Cancel Edit");
            ToolStripMenuItem deleteSnippetMenu = new ToolStripMenuItem("Delete Snippet");
            ToolStripSeparator fileSeperator3 = new ToolStripSeparator();

            ToolStripMenuItem exitMenu = new ToolStripMenuItem("E&xit");
            
            WorkItem.UIExtensionSites["FileMenu"].Add(homeMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(fileSeperator1);

            WorkItem.UIExtensionSites["FileMenu"].Add(newSnippetMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(newCollectionMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(fileSeperator2);

            WorkItem.UIExtensionSites["FileMenu"].Add(saveSnippetMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(cancelSnippetMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(deleteSnippetMenu);
            WorkItem.UIExtensionSites["FileMenu"].Add(fileSeperator3);

            WorkItem.UIExtensionSites["FileMenu"].Add(exitMenu);

            // Home and Exit are bound through the root work item's commands, while the snippet
            // actions are bound through this work item's own commands.
            WorkItem.RootWorkItem.Commands["GoHome"].AddInvoker(homeMenu, "Click");

            WorkItem.Commands["NewCollection"].AddInvoker(newCollectionMenu, "Click");
            WorkItem.Commands["NewSnippet"].AddInvoker(newSnippetMenu, "Click");

            WorkItem.Commands["SaveSnippet"].AddInvoker(saveSnippetMenu, "Click");
            WorkItem.Commands["CancelEdit"].AddInvoker(cancelSnippetMenu, "Click");
            WorkItem.Commands["DeleteSnippet"].AddInvoker(deleteSnippetMenu, "Click");

            WorkItem.RootWorkItem.Commands["ExitCommand"].AddInvoker(exitMenu, "Click");
            // NewCollectionHandler and DeleteSnippetHandler are also attached directly to the root
            // work item's commands of the same names, so raising those commands from the root
            // reaches these methods.
            WorkItem.RootWorkItem.Commands["NewCollection"].ExecuteAction += NewCollectionHandler;
            WorkItem.RootWorkItem.Commands["DeleteSnippet"].ExecuteAction += DeleteSnippetHandler;

            // Two named sites are registered on the root work item, anchored on the Delete Snippet
            // item and on the separator before Exit. Other modules can use them to add their own
            // File menu entries at those places.
            WorkItem.RootWorkItem.UIExtensionSites.RegisterSite("FileMenuSnippetActions", deleteSnippetMenu);
            WorkItem.RootWorkItem.UIExtensionSites.RegisterSite("FileMenuBeforeExit", fileSeperator3);
        }

        #endregion

        #region ViewMenu

        /// <summary>
        /// Builds the View entries: a Monitor submenu with one item per screen and a Dock To Side
        /// submenu with Left and Right. Both submenus get their initial check marks from the saved
        /// configuration.
        /// </summary>
        private void ExtendViewMenu()
        {
            IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig curConfig = configService.GetConfiguration();

            // Only the initial check mark is set here. LockToolbarHandler flips it and saves the
            // new value when the LockToolbar command runs.
            lockMenuItem.Checked = curConfig.LockToolbar;

            // Called directly for the first fill of the Monitor submenu. The same method also
            // subscribes to NumDisplaysChanged, so the list is rebuilt when the number of screens
            // changes.
            SetupDisplayMenu(this, new System.EventArgs());

            ToolStripMenuItem leftDock = new ToolStripMenuItem("Left");
            ToolStripMenuItem rightDock = new ToolStripMenuItem("Right");

            // Each dock item carries its edge in Tag. ChangeDockHandler and DockChangedHandler
            // read it back with a direct cast, so Tag must stay a DockingEdges value.
            leftDock.Tag = DockingEdges.Left;
            rightDock.Tag = DockingEdges.Right;

            // Exactly one of the two items is checked only when the stored position is Left or
            // Right. Any other stored edge leaves both unchecked.
            leftDock.Checked = curConfig.DockPosition == DockingEdges.Left;
            rightDock.Checked = curConfig.DockPosition == DockingEdges.Right;

            dockMenuItem.DropDownItems.Add(leftDock);
            dockMenuItem.DropDownItems.Add(rightDock);

            WorkItem.UIExtensionSites["ViewMenu"].Add(displayMenuItem);
            WorkItem.UIExtensionSites["ViewMenu"].Add(dockMenuItem);

            WorkItem.Commands["LockToolbar"].AddInvoker(lockMenuItem, "Click");
            // Dock items use plain Click handlers rather than a command. Their check marks move
            // only when the DockChanged event comes back into DockChangedHandler.
            leftDock.Click += ChangeDockHandler;
            rightDock.Click += ChangeDockHandler;
        }

        #endregion

        #region OptionsMenu

        /// <summary>
        /// Builds the Options entries in this order: Auto Comments, Start Up, Style, Text Size and
        /// Advanced Options. Check marks come from the saved configuration, except the auto-start
        /// item, which reads its state from AutoStartHelper.
        /// </summary>
        private void ExtendOptionsMenu()
        {
            IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig curConfig = configService.GetConfiguration();

            // Auto-start state lives in AutoStartHelper rather than in the configuration, and
            // startUpAuto_Click writes it back there.
            startUpAuto.Checked = AutoStartHelper.Current.EnabledThroughStartupMenu;
            startUpMinimized.Checked = curConfig.StartUpMinimized;

            startUpMenuItem.DropDownItems.Add(startUpAuto);
            startUpMenuItem.DropDownItems.Add(startUpMinimized);

            startUpAuto.Click += startUpAuto_Click;
            startUpMinimized.Click += startUpMinimized_Click;

            // Each AddStyleOption call appends one item, so the submenu lists styles in call
            // order. Each call reads the configuration again to decide whether its item is
            // checked.
            AddStyleOption("Navigator", TreeControlStyles.Navigator);

            // Media Player Blue
            AddStyleOption("Media Player Blue - Light", TreeControlStyles.MediaPlayerBlue_Light);
            AddStyleOption("Media Player Blue - Dark", TreeControlStyles.MediaPlayerBlue_Dark);

            // Media Player Orange
            AddStyleOption("Media Player Orange - Light", TreeControlStyles.MediaPlayerOrange_Light);
            AddStyleOption("Media Player Orange - Dark", TreeControlStyles.MediaPlayerOrange_Dark);

            // Media Player Purple
            AddStyleOption("Media Player Purple - Light", TreeControlStyles.MediaPlayerPurple_Light);
            AddStyleOption("Media Player Purple - Dark", TreeControlStyles.MediaPlayerPurple_Dark);

            // Office 2003
            AddStyleOption("Office 2003 - Light", TreeControlStyles.Office2003_Light);
            AddStyleOption("Office 2003 - Dark", TreeControlStyles.Office2003_Dark);

            // Office 2007 - Blue
            AddStyleOption("Office 2007 - Blue - Light", TreeControlStyles.Office2007_Blue_Light);
            AddStyleOption("Office 2007 - Blue - Dark", TreeControlStyles.Office2007_Blue_Dark);

            // Office 2007 - Silver
            AddStyleOption("Office 2007 - Silver - Light", TreeControlStyles.Office2007_Silver_Light);
            AddStyleOption("Office 2007 - Silver - Dark", TreeControlStyles.Office2007_Silver_Dark);

            // Office 2007 - Black
            AddStyleOption("Office 2007 - Black - Light", TreeControlStyles.Office2007_Black_Light);
            AddStyleOption("Office 2007 - Black - Dark", TreeControlStyles.Office2007_Black_Dark);

            // Text sizes are listed from largest to smallest in call order. As with styles, only
            // the item whose value equals the stored TextSize starts checked.
            AddTextSizeOption("Largest", TextSize.Largest);
            AddTextSizeOption("Larger", TextSize.Larger);
            AddTextSizeOption("Medium", TextSize.Medium);
            AddTextSizeOption("Smaller", TextSize.Smaller);
            AddTextSizeOption("Smallest", TextSize.Smallest);

            // Auto Comment sub menu
            autoCommentID.Checked = curConfig.AutoCommentID;
            autoCommentID.ToolTipText = "Automatically Insert Snippet ID (Guid) when snippets are used";
            // The auto-comment items are bound to named commands instead of Click handlers. Each
            // matching CommandHandler method flips its configuration flag, saves it, and then
            // copies the saved value back into Checked.
            WorkItem.Commands["AutoCommentIDToggle"].AddInvoker(autoCommentID, "Click");

            autoCommentReferenceUrl.Checked = curConfig.AutoCommentReferenceUrl;
            autoCommentReferenceUrl.ToolTipText = "Automatically Insert Reference Urls as comments when snippets are used.";
            WorkItem.Commands["AutoCommentReferenceUrlToggle"].AddInvoker(autoCommentReferenceUrl, "Click");

            autoCommentUser.Checked = curConfig.AutoCommentUserID;
            autoCommentUser.ToolTipText = "Automatically Insert User ID as comments when snippets are used.";
            WorkItem.Commands["AutoCommentUserToggle"].AddInvoker(autoCommentUser, "Click");

            autoCommentDate.Checked = curConfig.AutoCommentDate;
            autoCommentDate.ToolTipText = "Automatically insert Date and Time as comments when snippets are used";
            WorkItem.Commands["AutoCommentDateToggle"].AddInvoker(autoCommentDate, "Click");

            autoCommentMenu.DropDownItems.Add(autoCommentID);
            autoCommentMenu.DropDownItems.Add(autoCommentReferenceUrl);
            autoCommentMenu.DropDownItems.Add(autoCommentUser);
            autoCommentMenu.DropDownItems.Add(autoCommentDate);


            // The four submenus are added only after their children are filled and their check
            // marks set.
            WorkItem.UIExtensionSites["OptionsMenu"].Add(autoCommentMenu);
            WorkItem.UIExtensionSites["OptionsMenu"].Add(startUpMenuItem);
            WorkItem.UIExtensionSites["OptionsMenu"].Add(styleMenuItem);
            WorkItem.UIExtensionSites["OptionsMenu"].Add(textSizeMenuItem);

            // Advanced Options menu

            ToolStripMenuItem AdvancedOptionsMenu = new ToolStripMenuItem("Advanced Options");

            WorkItem.UIExtensionSites["OptionsMenu"].Add(AdvancedOptionsMenu);

            // Advanced Options is bound to the root work item's ShowAdvanced command, so this
            // module does not handle that click itself.
            WorkItem.RootWorkItem.Commands["ShowAdvanced"].AddInvoker(AdvancedOptionsMenu, "Click");
        }

        #endregion

        #region HelpMenu

        /// <summary>
        /// Adds the help and about entries to the HelpMenu site and binds them to the root ShowHelp
        /// and ShowAbout commands.
        /// </summary>
        private void ExtendHelpMenu()
        {
            ToolStripMenuItem contentMenu = new ToolStripMenuItem("LanraFen Help");
            ToolStripMenuItem aboutMenu = new ToolStripMenuItem("About/License Information");

            WorkItem.UIExtensionSites["HelpMenu"].Add(contentMenu);
            WorkItem.UIExtensionSites["HelpMenu"].Add(aboutMenu);

            WorkItem.RootWorkItem.Commands["ShowHelp"].AddInvoker(contentMenu, "Click");
            WorkItem.RootWorkItem.Commands["ShowAbout"].AddInvoker(aboutMenu, "Click");
        }

        #endregion

        #region Toolbar

        /// <summary>
        /// Adds six image-only toolbar buttons of fixed size. They are bound to the same commands
        /// as the matching File menu items, so enabling or disabling a command such as SaveSnippet
        /// governs both the button and the menu item.
        /// </summary>
        private void ExtendToolbar()
        {
            ToolStripButton homeButton = new ToolStripButton("Home");
            ToolStripButton newCollectionButton = new ToolStripButton("New Collection");
            ToolStripButton newSnippetButton = new ToolStripButton("New Snippet");
            ToolStripButton saveButton = new ToolStripButton("Save Snippet");
            ToolStripButton cancelButton = new ToolStripButton("Cancel Edit");
            ToolStripButton deleteButton = new ToolStripButton("Delete Snippet");

            // With AutoSize set to false, these two values fix every button at 50 by 40 pixels.
            // ImageScaling None keeps each image at its own size inside that area.
            int buttonWidth = 50;
            int buttonHeight = 40;

            #region Home
            homeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;

            homeButton.ToolTipText = "Home - View Snippet Collections"; 
            homeButton.Image = DetailUI.Properties.Resources.House;
            homeButton.ImageScaling = ToolStripItemImageScaling.None;
            homeButton.AutoSize = false;
            homeButton.Width = buttonWidth;
            homeButton.Height = buttonHeight;
            #endregion

            #region New Collection
            newCollectionButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newCollectionButton.ToolTipText = "New Snippet Collection";
            newCollectionButton.Image = DetailUI.Properties.Resources.NewFolder;
            newCollectionButton.ImageScaling = ToolStripItemImageScaling.None;
            newCollectionButton.AutoSize = false;
            newCollectionButton.Width = buttonWidth;
            newCollectionButton.Height = buttonHeight;
            #endregion

            #region New Snippet
            newSnippetButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newSnippetButton.ToolTipText = "New Snippet";
            newSnippetButton.Image = DetailUI.Properties.Resources.NewSnippet;
            newSnippetButton.ImageScaling = ToolStripItemImageScaling.None;
            newSnippetButton.AutoSize = false;
            newSnippetButton.Width = buttonWidth;
            newSnippetButton.Height = buttonHeight;
            #endregion

            #region Save Snippet
            saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveButton.ToolTipText = "Save Snippet";
            saveButton.Image = DetailUI.Properties.Resources.SaveSnippet;
            saveButton.ImageScaling = ToolStripItemImageScaling.None;
            saveButton.AutoSize = false;
            saveButton.Width = buttonWidth;
            saveButton.Height = buttonHeight;
            #endregion

            #region Cancel Edit
            cancelButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cancelButton.ToolTipText = "Cancel Edit";
            cancelButton.Image = DetailUI.Properties.Resources.CancelSaveSnippet;
            cancelButton.ImageScaling = ToolStripItemImageScaling.None;
            cancelButton.AutoSize = false;
            cancelButton.Width = buttonWidth;
            cancelButton.Height = buttonHeight;
            #endregion

            #region Delete Snippet
            deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            deleteButton.ToolTipText = "Delete Snippet";
            deleteButton.Image = DetailUI.Properties.Resources.DeleteSnippet;
            deleteButton.ImageScaling = ToolStripItemImageScaling.None;
            deleteButton.AutoSize = false;
            deleteButton.Width = buttonWidth;
            deleteButton.Height = buttonHeight;
            #endregion

            WorkItem.UIExtensionSites["MainToolbar"].Add(homeButton);
            WorkItem.UIExtensionSites["MainToolbar"].Add(newCollectionButton);
            WorkItem.UIExtensionSites["MainToolbar"].Add(newSnippetButton);
            WorkItem.UIExtensionSites["MainToolbar"].Add(saveButton);
            WorkItem.UIExtensionSites["MainToolbar"].Add(cancelButton);
            WorkItem.UIExtensionSites["MainToolbar"].Add(deleteButton);

            WorkItem.RootWorkItem.Commands["GoHome"].AddInvoker(homeButton, "Click");
            WorkItem.Commands["NewCollection"].AddInvoker(newCollectionButton, "Click");
            WorkItem.Commands["NewSnippet"].AddInvoker(newSnippetButton, "Click");
            WorkItem.Commands["SaveSnippet"].AddInvoker(saveButton, "Click");
            WorkItem.Commands["CancelEdit"].AddInvoker(cancelButton, "Click");
            WorkItem.Commands["DeleteSnippet"].AddInvoker(deleteButton, "Click");

            // The handlers for NewSnippet, PasteSnippet and GoHome are also attached to the root
            // work item's commands, so raising those commands at the root reaches this controller.
            WorkItem.RootWorkItem.Commands["NewSnippet"].ExecuteAction += NewSnippetHandler;
            WorkItem.RootWorkItem.Commands["PasteSnippet"].ExecuteAction += PasteSnippetHandler;
            WorkItem.RootWorkItem.Commands["GoHome"].ExecuteAction += HomeHandler;

            // The toolbar starts with Save, Delete and Cancel Edit disabled. Those commands stay
            // disabled until a snippet is selected or an edit is reported.
            _DisableSnippetCommands();
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Resets the three per-snippet commands to disabled. Handlers call this first and then
        /// re-enable only what their state allows; for example, SnippetEdited enables Save, and
        /// enables Cancel Edit only for an existing snippet. NewSnippet's status is not touched
        /// here.
        /// </summary>
        private void _DisableSnippetCommands()
        {
            WorkItem.Commands["SaveSnippet"].Status = CommandStatus.Disabled;
            WorkItem.Commands["DeleteSnippet"].Status = CommandStatus.Disabled;
            WorkItem.Commands["CancelEdit"].Status = CommandStatus.Disabled;
        }       

        #region AddViews

        /// <summary>
        /// Adds the content, details, folder and detail workspace views and shows the welcome view
        /// in the main window workspace.
        /// </summary>
        private void AddViews()
        {
            // Each view is created once and then fetched by ID in every handler, so its contents
            // persist between shows. NewSnippetHandler clears the content and details views
            // explicitly before a new snippet.
            WorkItem.SmartParts.AddNew<SnippetContent>(_ContentViewID);
            WorkItem.SmartParts.AddNew<SnippetDetails>(_DetailViewID);           
            WorkItem.SmartParts.AddNew<FolderView>(_FolderViewID);
            WorkItem.SmartParts.AddNew<DetailWorkspace>(_DetailWorkSpaceID);
            
            // The welcome view is the first view shown in the main window workspace, and
            // HomeHandler shows the same instance again.
            IWelcomeView view = WorkItem.SmartParts.AddNew<WelcomeView>(_WelcomeViewID);
            WorkItem.Workspaces["MainWindowWorkspace"].Show(view);            
        }

        /// <summary>
        /// Toggles access to Windows Startup Options (Start up minimized)
        /// </summary>
        private void startUpMinimized_Click(object sender, System.EventArgs e)
        {
            // Flips the check mark and stores the new value. SetupWorkspaces reads this flag at
            // the next launch to decide whether the shell window starts hidden.
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();
                startUpMinimized.Checked = !startUpMinimized.Checked;

                curConfig.StartUpMinimized = startUpMinimized.Checked;
                configService.SaveConfiguration(curConfig);

            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50001);
            }
        }

        /// <summary>
        /// Toggles access to Windows Startup Options (Auto Start)
        /// </summary>
        private void startUpAuto_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The check mark is flipped before the value is pushed to AutoStartHelper. If that
                // assignment throws, the mark stays flipped while the helper keeps its old state,
                // and the error is reported as 50002.
                startUpAuto.Checked = !startUpAuto.Checked;
                AutoStartHelper.Current.EnabledThroughStartupMenu = startUpAuto.Checked;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50002);
            }
        }

        /// <summary>
        /// Handles a click for the various tree control styles
        /// </summary>
        private void StyleMenuItemClicked(object sender, System.EventArgs e)
        {
            try
            {
                // If no module subscribes to StyleChanged, nothing happens: the check marks do not
                // move and nothing is saved.
                ToolStripMenuItem selectedMenu = sender as ToolStripMenuItem;

                if (selectedMenu != null && StyleChanged != null)
                {
                    // AddStyleOption stored the enum value in Tag, so the cast yields the picked
                    // style.
                    TreeControlStyles selectedStyle = (TreeControlStyles)selectedMenu.Tag;

                    StyleChanged(this, new EventArgs<TreeControlStyles>(selectedStyle));

                    // Unchecks every sibling and then checks the clicked item, so exactly one
                    // style is marked. The foreach casts every child to a menu item, which holds
                    // because AddStyleOption adds only menu items.
                    foreach (ToolStripMenuItem menuItem in styleMenuItem.DropDownItems)
                    {
                        menuItem.Checked = false;
                    }

                    selectedMenu.Checked = true;

                    // The style is saved only after subscribers have been notified. If a
                    // subscriber throws, the save is skipped and the error is reported as 50003.
                    IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                    SnipItConfig curConfig = configService.GetConfiguration();
                    curConfig.Style = selectedStyle;
                    configService.SaveConfiguration(curConfig);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50003);
            }
        }

        /// <summary>
        /// Handles a click for the various tree control text size options
        /// </summary>
        private void TextSizeMenuItemClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Same sequence as StyleMenuItemClicked: nothing changes without a TextSizeChanged
                // subscriber, otherwise the event is raised, a single item is checked, and the
                // size is saved.
                ToolStripMenuItem selectedMenu = sender as ToolStripMenuItem;

                if (selectedMenu != null && TextSizeChanged != null)
                {
                    TextSize selectedSize = (TextSize)selectedMenu.Tag;

                    TextSizeChanged(this, new EventArgs<TextSize>(selectedSize));

                    foreach (ToolStripMenuItem menuItem in textSizeMenuItem.DropDownItems)
                    {
                        menuItem.Checked = false;
                    }

                    selectedMenu.Checked = true;

                    IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                    SnipItConfig curConfig = configService.GetConfiguration();
                    curConfig.TextSize = selectedSize;
                    configService.SaveConfiguration(curConfig);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50004);
            }
        }

        /// <summary>
        /// Handles a menu click to change dock to left or right
        /// </summary>
        public void ChangeDockHandler(object sender, System.EventArgs e)
        {
            // Neither saves nor moves check marks itself. It raises DockChanged only when the
            // picked edge differs from the stored DockPosition, so picking the current edge does
            // nothing. The clicked menu item, not this controller, is passed on as the sender.
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                ToolStripMenuItem selectedMenu = sender as ToolStripMenuItem;

                if (selectedMenu != null)
                {
                    DockingEdges newEdge = (DockingEdges)selectedMenu.Tag;

                    if (newEdge != curConfig.DockPosition && DockChanged != null)
                    {
                        DockChanged(sender, new EventArgs<DockingEdges>(newEdge));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50005);
            }
        }

        /// <summary>
        /// Handles a menu click to change dock to any screen
        /// </summary>
        public void ChangeDisplayHandler(object sender, System.EventArgs e)
        {
            // Tag holds the screen's zero-based position in Screen.AllScreens, set by
            // SetupDisplayMenu. Clicking the already checked display does nothing. After
            // ScreenChanged, the menu is rebuilt from the configuration, so the new check mark
            // appears only if a subscriber has already stored the new DisplayIndex.
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                ToolStripMenuItem selectedMenu = sender as ToolStripMenuItem;

                if (selectedMenu != null)
                {
                    int index = (int)selectedMenu.Tag;

                    if (!selectedMenu.Checked && ScreenChanged !=null)
                    {
                        ScreenChanged(this, new EventArgs<int>(index));

                        displayMenuItem.DropDownItems.Clear();
                        SetupDisplayMenu(this, new System.EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50006);
            }
        }

        /// <summary>
        /// The menu mark is flipped first and then serves as the new value for both the event and
        /// the saved LockToolbar flag, so the mark and the configuration change together unless the
        /// save throws.
        /// </summary>
        [CommandHandler("LockToolbar")]
        public void LockToolbarHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                lockMenuItem.Checked = !lockMenuItem.Checked;

                if (LockToolbarChanged != null)
                    LockToolbarChanged(this, new EventArgs<bool>(lockMenuItem.Checked));

                curConfig.LockToolbar = lockMenuItem.Checked;
                configService.SaveConfiguration(curConfig);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50007);
            }
        }

        /// <summary>
        /// Shows the existing welcome view again, disables the per-snippet commands and asks other
        /// modules to clear their selection. SelectedSnippet and SelectedFolder keep their values.
        /// </summary>
        [CommandHandler("GoHome")]
        public void HomeHandler(object sender, System.EventArgs e)
        {
            try
            {
                IWelcomeView view = WorkItem.SmartParts.Get<WelcomeView>(_WelcomeViewID);
                WorkItem.Workspaces["MainWindowWorkspace"].Show(view);
                _DisableSnippetCommands();

                if (DeselectAll != null)
                    DeselectAll(this, new System.EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50008);
            }
        }

        /// <summary>
        /// Asks for a folder, loads it as a snippet collection, adds its path to TopLevelFolders
        /// and announces it through the AddSnippetCollection event. Cancelling the dialog changes
        /// nothing.
        /// </summary>
        [CommandHandler("NewCollection")]
        public void NewCollectionHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                IFileSnippetService fss = WorkItem.Services.Get<IFileSnippetService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                FolderBrowserDialog newFolderDlg = new FolderBrowserDialog();
                newFolderDlg.Description = "Select the folder location of the Snippet Collection you wish to add:";
                newFolderDlg.RootFolder = Environment.SpecialFolder.Desktop;
                // The dialog opens at the remembered location, which is updated below after each
                // successful pick.
                newFolderDlg.SelectedPath = curConfig.RootFolderDefaultLocation;
                newFolderDlg.ShowNewFolderButton = true;

                if (newFolderDlg.ShowDialog() == DialogResult.OK)
                {
                    // The folder is loaded before the configuration changes, so a load that throws
                    // leaves the saved settings as they were and is reported as 50009.
                    Folder newFolder = fss.LoadFolderFromPath(newFolderDlg.SelectedPath);
                    // The parent of the chosen folder becomes the next default. For example,
                    // picking C:\Code\Snips makes the next dialog start at C:\Code. A drive root
                    // has no parent and stays the default itself.
                    curConfig.RootFolderDefaultLocation = (Directory.GetParent(newFolderDlg.SelectedPath) ?? new DirectoryInfo(newFolderDlg.SelectedPath)).FullName;
                    // The chosen path is appended here without any check for whether it is already
                    // listed.
                    curConfig.TopLevelFolders.Add(newFolderDlg.SelectedPath);
                    configService.SaveConfiguration(curConfig);

                    if (SnippetCollectionAdded != null)
                        SnippetCollectionAdded(this, new EventArgs<Folder>(newFolder));
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50009);
            }
        }

        [CommandHandler("PasteSnippet")]
        public void PasteSnippetHandler(object sender, System.EventArgs e)
        {
            try
            {
                // Clipboard content goes through the same path as a drag-drop. Unlike
                // TextDragDropped, this does not set _SaveIndex, so a later save places the
                // snippet by whatever value the last selection or drop left.
                _CreateNewSnippetFromDataObject(Clipboard.GetDataObject());
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50010);
            }          

        }

        /// <summary>
        /// Prepares the editor for a fresh snippet: the window is brought up, the user is asked
        /// about pending edits, the views are cleared and enabled, the tabbed workspace is shown,
        /// and other modules are told to deselect.
        /// </summary>
        [CommandHandler("NewSnippet")]
        public void NewSnippetHandler(object sender, System.EventArgs e)
        {
            try
            {
                // Called directly so the shell window is visible before the prompt and the blank
                // editor appear.
                DetailShellActivated(this, new System.EventArgs());

                // An enabled Save command is taken as the sign of pending edits. Answering No
                // returns before anything is cleared, and _CreateNewSnippetFromDataObject detects
                // that case because Save is still enabled.
                if (WorkItem.Commands["SaveSnippet"].Status == CommandStatus.Enabled && MessageBox.Show("You have unsaved changes, Discard?", "Warning, Unsaved Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;

                // ConfirmedNewSnippet runs only once the prompt was not refused. Setting
                // SelectedSnippet to null makes the next save create a new snippet in
                // SelectedFolder.
                WorkItem.Commands["ConfirmedNewSnippet"].Execute();
                SelectedSnippet = null;

                ISnippetContent content = WorkItem.SmartParts.Get<SnippetContent>(_ContentViewID);
                ISnippetDetails detail = WorkItem.SmartParts.Get<SnippetDetails>(_DetailViewID);

                // The tabs are set up on first need and only once. OtherSnippetSelected and
                // SelectedSnippetChanged use the same guard.
                if (!_ConfiguredDetailView)
                {
                    SetupDetailWorkspace();
                    _ConfiguredDetailView = true;
                }
               
                // Clearing runs after the tab setup, so both views are empty whether or not they
                // were shown before.
                content.ClearValues();
                detail.ClearValues();

                content.Enabled = true;
                detail.Enabled = true;

                IDetailWorkspace workspace = WorkItem.SmartParts.Get<DetailWorkspace>(_DetailWorkSpaceID);
                WorkItem.Workspaces["MainWindowWorkspace"].Show(workspace);

                if (DeselectAll != null)
                    DeselectAll(this, new System.EventArgs());

                // All per-snippet commands end disabled, so Save waits until an edit raises
                // SnippetEdited.
                _DisableSnippetCommands();
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50011);
            }
        }

        /// <summary>
        /// Passing an EventArgs&lt;Snippet&gt; selects the more specific overload below, which asks
        /// for confirmation and deletes. Commands are disabled and GoHome runs afterwards even when
        /// the user cancels. With SelectedSnippet null, confirming ends in that overload's catch
        /// with code 50012.
        /// </summary>
        [CommandHandler("DeleteSnippet")]
        public void DeleteSnippetHandler(object sender, System.EventArgs e)
        {
            DeleteSnippetHandler(sender, new EventArgs<Snippet>(SelectedSnippet));
            _DisableSnippetCommands();
            WorkItem.Commands["GoHome"].Execute();
        }

        /// <summary>
        /// Also subscribed to SnippetDeleted from other modules. The snippet's neighbours are
        /// linked to each other before it leaves its folder, so the previous/next chain skips it;
        /// for example, A&lt;-&gt;B&lt;-&gt;C becomes A&lt;-&gt;C when B is deleted. The file is
        /// then removed through the file service, and finally the snippet raises its own removal
        /// notice.
        /// </summary>
        [EventSubscription("SnippetDeleted", ThreadOption.UserInterface)]
        public void DeleteSnippetHandler(object sender, EventArgs<Snippet> e)
        {
            try
            {
                if (MessageBox.Show("Are you sure you want to delete this Snippet", "Delete Snippet Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    if (e.Data.PreviousSnippet != null)
                        e.Data.PreviousSnippet.NextSnippet = e.Data.NextSnippet;

                    if (e.Data.NextSnippet != null)
                        e.Data.NextSnippet.PreviousSnippet = e.Data.PreviousSnippet;

                    e.Data.ParentFolder.Snippets.Remove(e.Data);

                    IFileSnippetService fss = WorkItem.Services.Get<IFileSnippetService>();
                    fss.DeleteSnippet(e.Data);

                    e.Data.OnSnippetRemoved();
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50012);
            }
        }

        /// <summary>
        /// Does not restore field values itself. It re-raises SnippetSelected with the current
        /// snippet, which reaches subscribers including SelectedSnippetChanged in this class; that
        /// handler shows the workspace and re-enables Delete.
        /// </summary>
        [CommandHandler("CancelEdit")]
        public void CancelSnippetHandler(object sender, System.EventArgs e)
        {
            try
            {
                _DisableSnippetCommands();

                if (SnippetSelected != null)
                    SnippetSelected(this, new EventArgs<Snippet>(SelectedSnippet));
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50013);
            }
        }

        /// <summary>
        /// Reads the flag fresh from the configuration, flips it and saves it. It then sets the
        /// check mark from the saved value rather than flipping the mark, so the menu always shows
        /// what was stored.
        /// </summary>
        [CommandHandler("AutoCommentIDToggle")]
        public void AutoCommentIDToggleHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();
                curConfig.AutoCommentID = !curConfig.AutoCommentID;
                configService.SaveConfiguration(curConfig);
                autoCommentID.Checked = curConfig.AutoCommentID;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50023);
            }
        }

        /// <summary>
        /// Same read, flip, save and copy-back sequence for the reference URL flag.
        /// </summary>
        [CommandHandler("AutoCommentReferenceUrlToggle")]
        public void AutoCommentReferenceUrlToggleHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();
                curConfig.AutoCommentReferenceUrl = !curConfig.AutoCommentReferenceUrl;
                configService.SaveConfiguration(curConfig);
                autoCommentReferenceUrl.Checked = curConfig.AutoCommentReferenceUrl;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50023);
            }
        }

        /// <summary>
        /// Same sequence for the user ID flag, shown by the autoCommentUser item.
        /// </summary>
        [CommandHandler("AutoCommentUserToggle")]
        public void AutoCommentUserToggleHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();
                curConfig.AutoCommentUserID = !curConfig.AutoCommentUserID;
                configService.SaveConfiguration(curConfig);
                autoCommentUser.Checked = curConfig.AutoCommentUserID;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50023);
            }
        }

        /// <summary>
        /// Same sequence for the date and time flag.
        /// </summary>
        [CommandHandler("AutoCommentDateToggle")]
        public void AutoCommentDateToggleHandler(object sender, System.EventArgs e)
        {
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();
                curConfig.AutoCommentDate = !curConfig.AutoCommentDate;
                configService.SaveConfiguration(curConfig);
                autoCommentDate.Checked = curConfig.AutoCommentDate;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50023);
            }
        }

        /// <summary>
        /// Copies the editor into a snippet, writes its file, updates its hotkey binding, places a
        /// newly created snippet in its folder, and finally reselects it. Save and Cancel Edit end
        /// disabled.
        /// </summary>
        [CommandHandler("SaveSnippet")]
        public void SaveSnippetHandler(object sender, System.EventArgs e)
        {
            try
            {
                ISnippetContent content = WorkItem.SmartParts.Get<SnippetContent>(_ContentViewID);
                ISnippetDetails detail = WorkItem.SmartParts.Get<SnippetDetails>(_DetailViewID);
                IDetailWorkspace workspace = WorkItem.SmartParts.Get<DetailWorkspace>(_DetailWorkSpaceID);

                bool newSnippet = false;
                // A null SelectedSnippet means a new snippet. Without a selected folder, or if
                // CreateSnippet returns null, the method returns quietly with the command states
                // unchanged, so Save stays enabled.
                if (SelectedSnippet == null)
                {
                    if (SelectedFolder == null)
                        return;

                    SelectedSnippet = SelectedFolder.CreateSnippet(workspace.Description);

                    if (SelectedSnippet == null)
                        return;

                    newSnippet = true;
                }

                // Every field comes from the three views. Content stores the editor's RTF, and
                // PreviewText stores the plain text of the same editor.
                SelectedSnippet.Category = content.Category;
                SelectedSnippet.Content = content.ContentRtf;
                SelectedSnippet.Description = workspace.Description;
                SelectedSnippet.Notes = detail.Notes;
                SelectedSnippet.PreviewText = content.ContentText;
                SelectedSnippet.ReferenceUrl = detail.ReferenceUrl;
                // Tags are rebuilt from the tag text, split on comma, space, semicolon and
                // newline, with empty pieces dropped. For example, "a, b;;c" splits into a, "", b,
                // "", c and ends as a, b, c. Repeated tags are kept.
                SelectedSnippet.Tags = new List<string>();
                SelectedSnippet.Tags.AddRange(detail.Tags.Split(',', ' ', ';', '\n'));
                SelectedSnippet.Tags.RemoveAll(delegate(string s) { return s == String.Empty; });
                SelectedSnippet.DisableAutoComments = detail.DisableAutoComments;
                // Marks the snippet as version 2, the value that _CreateNewSnippetFromDataObject
                // checks when it copies a dragged snippet.
                SelectedSnippet.FileVersion = 2;

                IFileSnippetService fss = WorkItem.Services.Get<IFileSnippetService>();
                // The file is written before any hotkey change, so if the write throws, the
                // hotkeys stay as they were.
                fss.SaveSnippet(SelectedSnippet);

                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                IHotKeyService hkService = WorkItem.Services.Get<IHotKeyService>();

                // Hotkey cases: no key and no stored binding does nothing; no key with a stored
                // binding unregisters and removes it; a key with a stored binding re-registers
                // only if the key or modifiers changed; a key without a binding adds a new entry
                // and registers it.
                bool contains = curConfig.HotKeys.Contains(SelectedSnippet);

                if (detail.HotKeySetting != null)
                {
                    if (detail.HotKeySetting.HotKeyKey != Keys.None || (contains && detail.HotKeySetting.HotKeyKey == Keys.None))
                    {
                        if (detail.HotKeySetting.HotKeyKey == Keys.None)
                        {
                            HotKeySetting hs = curConfig.HotKeys.HotKeyForSnippet(SelectedSnippet);

                            hkService.DeregisterHotKey(hs.HotKeyModifiers, hs.HotKeyKey);
                            curConfig.HotKeys.Remove(hs);
                            configService.SaveConfiguration(curConfig);

                        }
                        else if (contains)
                        {
                            HotKeySetting hs = curConfig.HotKeys.HotKeyForSnippet(SelectedSnippet);

                            if (hs.HotKeyKey != detail.HotKeySetting.HotKeyKey || hs.HotKeyModifiers != detail.HotKeySetting.HotKeyModifiers)
                            {
                                hkService.DeregisterHotKey(hs.HotKeyModifiers, hs.HotKeyKey);
                                hs.HotKeyKey = detail.HotKeySetting.HotKeyKey;
                                hs.HotKeyModifiers = detail.HotKeySetting.HotKeyModifiers;
                                configService.SaveConfiguration(curConfig);

                                hkService.RegisterHotKey(hs.HotKeyModifiers, hs.HotKeyKey, SelectedSnippet);
                            }
                        }
                        else
                        {
                            // The path is read after SaveSnippet has written the file, and it is
                            // stored in the new binding together with the snippet itself.
                            string sPath = fss.GetFilePath(SelectedSnippet);
                            HotKeySetting hs = new HotKeySetting( );
                            hs.HotKeyKey = detail.HotKeySetting.HotKeyKey;
                            hs.HotKeyModifiers = detail.HotKeySetting.HotKeyModifiers;
                            hs.SnippetPath = sPath;
                            hs.Snippet = SelectedSnippet;
                            curConfig.HotKeys.Add(hs);
                            configService.SaveConfiguration(curConfig);
                            hkService.RegisterHotKey(hs.HotKeyModifiers, hs.HotKeyKey, SelectedSnippet);
                       
                        }
                    }
                }

                // Placement of a new snippet: with _SaveIndex at -1, other modules learn of it
                // through SnippetCreated. Otherwise it is moved to the dropped-on snippet's index.
                // For example, dropping onto the third snippet gives index 2, so the new snippet
                // is inserted at 2, pushing the target down, and the folder is reordered and
                // refreshed.
                if (newSnippet)
                {
                    if (_SaveIndex == (-1))
                    {
                        if (SnippetCreated != null)
                            SnippetCreated(this, new EventArgs<Snippet>(SelectedSnippet));
                    }
                    else
                    {
                        Folder parentFolder = SelectedSnippet.ParentFolder;
                        parentFolder.Snippets.Remove(SelectedSnippet);
                        parentFolder.Snippets.Insert(_SaveIndex, SelectedSnippet);
                        fss.ReorderFolder(SelectedSnippet.ParentFolder);

                        if (RefreshFolder != null)
                            RefreshFolder(this, new EventArgs<Folder>(parentFolder));
                    }
                }

                // Raising SnippetSelected reaches SelectedSnippetChanged here, which re-enables
                // Delete for the now-saved snippet and resets _SaveIndex to -1.
                _DisableSnippetCommands();

                if (SnippetSelected != null)
                    SnippetSelected(this, new EventArgs<Snippet>(SelectedSnippet));
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50014);
            }
            
        }

        #region Drag Drop

        /// <summary>
        /// The drop position is recorded before the new snippet is created from the dropped data.
        /// It is used only when that snippet is first saved.
        /// </summary>
        [EventSubscription("TextDragDropped", ThreadOption.UserInterface)]
        public void TextDragDropped(object sender, SnippetEventArgs e)
        {
            try
            {
                // A null e.Snippet means the drop was not onto a snippet, so no drop position
                // is kept.
                if (e.Snippet != null)
                    _SaveIndex = e.Snippet.ParentFolder.Snippets.IndexOf(e.Snippet);
                else
                    _SaveIndex = (-1);

                _CreateNewSnippetFromDataObject(e.Data);
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50021);
            }
        }

        #endregion

        #endregion

        #region Subscribed events

        /// <summary>
        /// Designed to receive notification that the number of displays has changed. Rebuilds the display menu.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EvetArgs</param>
        [EventSubscription("NumDisplaysChanged", ThreadOption.UserInterface)]
        private void SetupDisplayMenu(object sender, System.EventArgs e)
        {
            // Rebuilds the submenu from scratch with one item per screen, labelled from 1, while
            // Tag keeps the zero-based index. For example, with two screens and DisplayIndex 1,
            // "Display 2" is checked and has Tag 1. A stored index past the screen count leaves no
            // item checked.
            try
            {
                displayMenuItem.DropDownItems.Clear();

                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                Screen[] screens = Screen.AllScreens;
                
                for (int i = 0; i < screens.Length; i++)
                {
                    ToolStripMenuItem curMenu = new ToolStripMenuItem(); 
                    curMenu.Text = string.Format("Display {0}", i + 1);
                    curMenu.Checked = curConfig.DisplayIndex == i;
                    curMenu.Tag = i;

                    curMenu.Click += ChangeDisplayHandler;

                    displayMenuItem.DropDownItems.Add(curMenu);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50015);
            }
        }

        /// <summary>
        /// Designed to receive notification that the dock position has been changed from the menu. Sets the appropiate
        /// menu selected.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EvetArgs</param>
        [EventSubscription("DockChanged", ThreadOption.UserInterface)]
        public void DockChangedHandler(object sender, EventArgs<DockingEdges> e)
        {
            // Runs for every DockChanged event, including the one ChangeDockHandler raises, and
            // checks only the item whose Tag equals the new edge.
            try
            {
                foreach (ToolStripMenuItem curMenu in dockMenuItem.DropDownItems)
                    curMenu.Checked = (DockingEdges)curMenu.Tag == e.Data;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50016);
            }
        }

        /// <summary>
        /// Desgined to recieve notification that the DetailShell has been activated.  Checks to see if the
        /// shell is currently visible and puts into the current configured position of the dock screen.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        [EventSubscription("DetailShellActivated", ThreadOption.UserInterface)]
        public void DetailShellActivated(object sender, System.EventArgs e)
        {
            // If the shell has a host form, a hidden form is maximised and shown, and the form is
            // then activated either way. If the shell was never shown because of a minimised
            // start, it is shown in the window workspace at the top-left of the configured
            // screen's working area.
            try
            {
                IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig curConfig = configService.GetConfiguration();

                DetailShell shell = WorkItem.SmartParts.Get<DetailShell>(_DetailShellID);

                if (shell != null && shell.ParentForm != null)
                {
                    if (!shell.ParentForm.Visible)
                    {
                        shell.ParentForm.WindowState = FormWindowState.Maximized;
                        shell.ParentForm.Visible = true;
                        shell.Visible = true;
                    }

                    shell.ParentForm.Activate();
                }
                
                if (shell != null && shell.ParentForm == null)
                {
                    WindowSmartPartInfo info = new WindowSmartPartInfo();
                    info.Description = "LanraFen - Snippet Explorer";
                    info.Title = "LanraFen - Snippet Explorer";
                    info.Icon = DetailUI.Properties.Resources.CutIcon;
                    info.Location = new Point(curConfig.DisplayScreen.WorkingArea.Left, curConfig.DisplayScreen.WorkingArea.Top);
                    WorkItem.Workspaces["WindowWorkspace"].Show(shell, info);
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50017);
            }
        }

        /// <summary>
        /// Desgined to receive notification that the Snippet/Folder Detail has been changed.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        [EventSubscription("SnippetEdited", ThreadOption.UserInterface)]
        public void SnippetEdited(object sender, System.EventArgs e)
        {
            // After any edit, only Save is enabled, plus Cancel Edit when an existing snippet is
            // selected. Delete stays off while edits are pending. A new, unsaved snippet gets no
            // Cancel Edit.
            try
            {
                _DisableSnippetCommands();

                WorkItem.Commands["SaveSnippet"].Status = CommandStatus.Enabled;

                if (SelectedSnippet != null)
                        WorkItem.Commands["CancelEdit"].Status = CommandStatus.Enabled;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50018);
            }
        }

        /// <summary>
        /// Desgined to receive notification that a snippet from another module has been selected.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        [EventSubscription("ClipboardSnippetSelected", ThreadOption.UserInterface)]
        [EventSubscription("SnipplrSnippetSelected", ThreadOption.UserInterface)]
        public void OtherSnippetSelected(object sender, EventArgs<Snippet> e)
        {
            // Shows the tabbed workspace for a snippet coming from another module. It does not
            // store that snippet in SelectedSnippet, and without a try block its exceptions are
            // not reported through ExceptionService.
            if (!_ConfiguredDetailView)
            {
                SetupDetailWorkspace();
                _ConfiguredDetailView = true;
            }

            DetailWorkspace workspace = WorkItem.SmartParts.Get<DetailWorkspace>(_DetailWorkSpaceID);
            WorkItem.Workspaces["MainWindowWorkspace"].Show(workspace);            

            _DisableSnippetCommands();
        }

        /// <summary>
        /// Desgined to receive notification that the selected snippet was changed.  If needed the views are re-instantiated and shown.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        [EventSubscription("SnippetSelected", ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            // Resets _SaveIndex so no drop position carries over to this snippet, and enables
            // Delete because a stored snippet is now current.
            try
            {
                SelectedSnippet = e.Data;
                _SaveIndex = (-1);

                if (!_ConfiguredDetailView)
                {
                    SetupDetailWorkspace();
                    _ConfiguredDetailView = true;
                }

                IDetailWorkspace workspace = WorkItem.SmartParts.Get<DetailWorkspace>(_DetailWorkSpaceID);
                WorkItem.Workspaces["MainWindowWorkspace"].Show(workspace);

                _DisableSnippetCommands();
                WorkItem.Commands["DeleteSnippet"].Status = CommandStatus.Enabled;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50019);
            }
        }

        /// <summary>
        /// Desgined to receive notification that the selected folder was changed. Based on current state, will show folder view if able.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>   
        [EventSubscription("FolderSelected", ThreadOption.UserInterface)]
        public void SelectedFolderChanged(object sender, EventArgs<Folder> e)
        {
            try
            {
                // While Cancel Edit is enabled, meaning an existing snippet has pending edits, the
                // folder click is ignored so the editor stays in place. An unsaved new snippet
                // does not block the switch, since SnippetEdited leaves Cancel Edit disabled for
                // it. _SaveIndex is reset in both cases.
                _SaveIndex = (-1);

                if (WorkItem.Commands["CancelEdit"].Status != CommandStatus.Enabled)
                {
                    SelectedFolder = e.Data;

                    IFolderView view = WorkItem.SmartParts.Get<FolderView>(_FolderViewID);
                    WorkItem.Workspaces["MainWindowWorkspace"].Show(view);

                    _DisableSnippetCommands();
                    WorkItem.Commands["NewSnippet"].Status = CommandStatus.Enabled;
                }
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50020);
            }
        }

        /// <summary>
        /// Desgined to receive notification that the folders have been initialized.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>   
        [EventSubscription("AddFoldersToTree", ThreadOption.UserInterface)]
        public void FoldersInitialized(object sender, EventArgs<List<Folder>> e)
        {
            try
            {
                // The first loaded folder becomes the default target for new snippets. With an
                // empty list, New Snippet is disabled instead and SelectedFolder keeps its value.
                if (e.Data.Count > 0)
                    SelectedFolder = e.Data[0];
                else
                    WorkItem.Commands["NewSnippet"].Status = CommandStatus.Disabled;
            }
            catch (Exception ex)
            {
                ExceptionService.HandleException(ex, 50022);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// AddStyleOption utility function to add options to the tree control style menu
        /// </summary>
        /// <param name="styleName">String name of the Style</param>
        /// <param name="style">TreeControlStyles value</param>
        private void AddStyleOption(string styleName, TreeControlStyles style)
        {
            // Reads the configuration on each call to decide the check mark. Tag carries the enum
            // value that StyleMenuItemClicked reads back.
            IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig curConfig = configService.GetConfiguration();

            ToolStripMenuItem menu = new ToolStripMenuItem(styleName);
            menu.Tag = style;
            menu.Checked = style == curConfig.Style;

            styleMenuItem.DropDownItems.Add(menu);

            menu.Click += StyleMenuItemClicked;
        }

        /// <summary>
        /// AddTextSizeOption utility function to add options to the tree control text size menu
        /// </summary>
        /// <param name="sizeName">String name of the text size</param>
        /// <param name="size">TextSize enum</param>
        private void AddTextSizeOption(string sizeName, TextSize size)
        {
            // Same as AddStyleOption, but for sizes: Tag carries the TextSize value that
            // TextSizeMenuItemClicked reads back.
            IConfigurationService configService = WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig curConfig = configService.GetConfiguration();

            ToolStripMenuItem menu = new ToolStripMenuItem(sizeName);
            menu.Tag = size;
            menu.Checked = size == curConfig.TextSize;

            textSizeMenuItem.DropDownItems.Add(menu);

            menu.Click += TextSizeMenuItemClicked;
        }

        /// <summary>
        /// Sets up the CustomTabWorkspace for tabbed behaviour and fires the event the tells
        /// the Shell to add the controls to the appropiate tabs.
        /// </summary>
        private void SetupDetailWorkspace()
        {
            // Order matters: the TabWorkspace is looked up only after the LoadTabs subscribers
            // have run. The content and details views are then shown in it as tabs titled Content
            // and Details.
            ISnippetContent content = WorkItem.SmartParts.Get<SnippetContent>(_ContentViewID);
            ISnippetDetails detail = WorkItem.SmartParts.Get<SnippetDetails>(_DetailViewID);

            // prompts the shell to add the workspace and tabs
            if (LoadTabs != null)
                LoadTabs(this, new System.EventArgs());            

            WorkItem.Workspaces["TabWorkspace"].Show(content, new SmartPartInfo("Content", "Snippet Details"));
            WorkItem.Workspaces["TabWorkspace"].Show(detail, new SmartPartInfo("Details", "Snippet Details"));
        }

        /// <summary>
        /// Creates new Snippets form DragDrop or Clipboard content and sets the internal variable
        /// SelectedSnippet to the appropiate data.
        /// </summary>
        /// <param name="data">IDataObject containing valid Snippet information.</param>
        private void _CreateNewSnippetFromDataObject(IDataObject data)
        {
            // NewSnippet runs first because it clears the form and can be cancelled at the
            // unsaved-changes prompt. The fields are filled afterwards, so they are not wiped. A
            // cancelled prompt leaves Save enabled, and the kept edit is not overwritten.
            WorkItem.Commands["NewSnippet"].Execute();
            if (WorkItem.Commands["SaveSnippet"].Status == CommandStatus.Enabled)
                return;

            ISnippetContent content = WorkItem.SmartParts.Get<SnippetContent>(_ContentViewID);
            ISnippetDetails detail = WorkItem.SmartParts.Get<SnippetDetails>(_DetailViewID);

            content.Enabled = true;
            detail.Enabled = true;

            string strHTMLSelection = string.Empty;

            // Formats are tried in turn. An internal SnipItPath container copies every field and
            // returns. Otherwise HTML supplies a reference URL and a fallback selection, then RTF
            // is converted to plain text, else plain text is used, else the HTML selection or a
            // placeholder message.
            if (data.GetDataPresent("SnipItPath"))
            {
                // Because of the as-cast, a SnipItPath payload of any other type falls through to
                // the remaining formats.
                ISnippetContainer snippetCont = data.GetData("SnipItPath") as ISnippetContainer;
                if (snippetCont != null && snippetCont.Snippet != null)
                {
                    content.Category = snippetCont.Snippet.Category;
                    // Content from before FileVersion 2 is RTF and is taken as its plain text.
                    if (snippetCont.Snippet.FileVersion < 2)
                        content.ContentRtf = snippetCont.Snippet.Content;
                    else
                        content.ContentText = snippetCont.Snippet.Content;
                    detail.Notes = snippetCont.Snippet.Notes;
                    detail.ReferenceUrl = snippetCont.Snippet.ReferenceUrl;
                    detail.Tags = snippetCont.Snippet.TagString;
                    return;
                }
            }

            // HTML parsing errors are swallowed, so the reference URL simply stays unset and the
            // RTF or text formats still apply.
            if (data.GetDataPresent(DataFormats.Html))
            {
                try
                {
                    string HtmlString = data.GetData(DataFormats.Html).ToString();
                    HtmlFragment fragment = new HtmlFragment(HtmlString);
                    strHTMLSelection = fragment.Selection;
                    detail.ReferenceUrl = fragment.SourceUrl;
                }
                catch
                {
                    // ignore errors
                }
            }

            // RTF wins over plain text when both are present. A temporary RichTextBox turns it
            // into plain text and is disposed afterwards.
            if (data.GetDataPresent(DataFormats.Rtf))
            {
                try
                {
                    RichTextBox rtfConverter = new RichTextBox();
                    rtfConverter.Rtf = data.GetData(DataFormats.Rtf).ToString(); ;

                    content.ContentText = rtfConverter.Text;
                    rtfConverter.Dispose();
                }
                catch (Exception)
                {
                    MessageBox.Show("LanraFen doesn't have permission to the contents of the drag drop operation. Please allow LanraFen to access web content and try again.", "Could not access web content", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (data.GetDataPresent(DataFormats.Text))
            {
                try
                {
                    content.ContentText = data.GetData(DataFormats.Text).ToString();

                }
                catch (Exception)
                {
                    MessageBox.Show("LanraFen doesn't have permission to the contents of the drag drop operation. Please allow LanraFen to access web content and try again.", "Could not access web content", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // The HTML selection is used only when neither RTF nor plain text is offered.
                if (strHTMLSelection != string.Empty)
                {
                    content.ContentText = strHTMLSelection;
                }
                else
                {
                    content.ContentText = "Data format is incompatable.";
                }
            }            
        }

        #endregion

        /// <summary>
        /// -1 means there is no drop position. TextDragDropped sets it to the dropped-on snippet's
        /// index in its folder, selecting a snippet or folder resets it, and SaveSnippetHandler
        /// reads it when a new snippet is saved.
        /// </summary>
        int _SaveIndex = (-1);
        /// <summary>
        /// Set once SetupDetailWorkspace has run, so the tabs are added just once for the life of
        /// this controller.
        /// </summary>
        private bool _ConfiguredDetailView = false;
    }
}
