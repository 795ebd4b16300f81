/*
 * Wires Snipplr into the host shell. Run gets the exception service, adds a Snipplr provider
 * service and builds the Snipplr root folder, then adds the top menu, the context menus and the
 * Publish toolbar button. Selection events from the shell are cached in three properties and
 * decide whether the shared PublishSnippet command is enabled. Menu clicks then act on those
 * cached selections through the provider, the clipboard or the browser. Settings come from the
 * configuration service, which is read again on each use, and each change is saved before the
 * folder is reloaded or removed.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Core;
using LanraFen.Infrastructure.Interface;
using LanraFen.FileProvider;
using LanraFen.Services.Interface;
using LanraFen.Snipplr.Interface.Services;
using System.Diagnostics;

namespace LanraFen.Snipplr
{
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Created and registered as a work-item service in Run before any menu is wired, so every
        /// click handler can reach it.
        /// </summary>
        private ISnipplrProvider snipplrProvider;
        /// <summary>
        /// The top-level menu and its three items; showSnipplr and btnRefresh are fields because
        /// the settings handlers change their Checked and Enabled state after registration.
        /// </summary>
        private ToolStripMenuItem snipplrMenu = new ToolStripMenuItem("Snipplr Options");
        private ToolStripMenuItem showSnipplr = new ToolStripMenuItem("Show Snipplr Snippets");
        private ToolStripMenuItem setAPIKey = new ToolStripMenuItem("Configure Snipplr Settings");
        private ToolStripMenuItem btnRefresh = new ToolStripMenuItem("Refresh Snippets");
        /// <summary>
        /// Current Snipplr root folder, replaced by each LoadSnipplrSnippets call that passes its
        /// checks and null until the first one does; showSnipplr_Click checks for null before
        /// removing it.
        /// </summary>
        private SnipplrFolder _Root;
        /// <summary>
        /// Used by every catch block in this class to report failures with a per-handler code.
        /// </summary>
        private IExceptionService _ExceptionService;

        /// <summary>
        /// Snippet selected in the Snipplr tree; Browse Online, Copy and Remove all act on it, and
        /// it stays null until SnipplrSnippetSelected first fires.
        /// </summary>
        private Snippet _SelectedSnipplrSnippet;
        /// <summary>
        /// Local snippet that Publish sends; it is not cleared when a folder or Snipplr snippet is
        /// selected afterwards.
        /// </summary>
        private Snippet _SelectedSnippet;
        private Folder _SelectedFolder;

        #region properties

        public IExceptionService ExceptionService
        {
            set { _ExceptionService = value; }
            get { return _ExceptionService; }
        }

        public Snippet SelectedSnipplrSnippet
        {
            set { this._SelectedSnipplrSnippet = value; }
            get { return _SelectedSnipplrSnippet; }
        }

        public Snippet SelectedSnippet
        {
            set { this._SelectedSnippet = value; }
            get { return _SelectedSnippet; }
        }

        public Folder SelectedFolder
        {
            set { this._SelectedFolder = value; }
            get { return this._SelectedFolder; }
        }

        #endregion
        /// <summary>
        /// The order matters: the exception service comes first so the catch block can report, and
        /// the provider is added before LoadSnipplrSnippets because the SnipplrFolder constructor
        /// looks it up among the work item's services.
        /// </summary>
        public override void Run()
        {
            try
            {
                this.ExceptionService = base.WorkItem.Services.Get<IExceptionService>();
                this.snipplrProvider = base.WorkItem.Services.AddNew<SnipplrProvider, ISnipplrProvider>();

                // Runs before any menu exists, so subscribers receive the root folder at start-up
                // when a key is set and the folder is marked as shown.
                this.LoadSnipplrSnippets();

                this.RegisterMenu();
                this.RegisterFolderContextMenu();
                this.RegisterSnippetContextMenu();
                this.RegisterToolbar();

                // GoHome belongs to the root work item; running it turns Publish off through
                // GoHomeHandler.
                base.WorkItem.RootWorkItem.Commands["GoHome"].ExecuteAction += 
                    new System.EventHandler(this.GoHomeHandler);
            }
            catch (System.Exception ex)
            {
                // Each handler in this class passes its own code, from 70000 to 70011 plus 70020,
                // so a report shows which handler failed.
                this.ExceptionService.HandleException(ex, 70000);
            }
        }

        #region events

        #region outgoing

        /// <summary>
        /// Global scope means any subscriber in the application receives each new root folder that
        /// LoadSnipplrSnippets builds.
        /// </summary>
        [EventPublication("SnipplrReady", PublicationScope.Global)]
        public event System.EventHandler<Infrastructure.Interface.EventArgs<Folder>> SnipplrReady;

        #endregion

        #region incoming

        /// <summary>
        /// Marshalled to the UI thread because it changes command status, which is bound to
        /// toolstrip items.
        /// </summary>
        [EventSubscription("SnipplrSnippetSelected", 
            Thread = ThreadOption.UserInterface)]
        public void SnipplrSnippetSelected(object sender, Infrastructure.Interface.EventArgs<Snippet> e)
        {
            try
            {
                this.SelectedSnipplrSnippet = e.Data;

                // A Snipplr snippet is already published, so selecting one turns Publish off.
                this.WorkItem.Commands["PublishSnippet"].Status = CommandStatus.Disabled;
            }
            catch (System.Exception ex)
            {
                ExceptionService.HandleException(ex, 70001);
            }
        }

        [EventSubscription("SnippetSelected",
            Thread = ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, Infrastructure.Interface.EventArgs<Snippet> e)
        {
            try
            {
                // Publish sends this snippet, so the command is enabled only when a Snipplr API
                // key is set.
                this.SelectedSnippet = e.Data;

                // verify that snipplr is enabled
                Services.Interface.IConfigurationService configService = base.WorkItem.Services.Get<Services.Interface.IConfigurationService>();
                Services.Interface.SnipItConfig config = configService.GetConfiguration();

                // With an empty key the status is left as it was; for example, Publish stays
                // disabled if a folder selection had disabled it.
                if (!string.IsNullOrEmpty(config.SnipplrAPIKey))
                {
                    base.WorkItem.Commands["PublishSnippet"].Status = CommandStatus.Enabled;
                }
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70002);
            }
        }

        [EventSubscription("FolderSelected",
            Thread = ThreadOption.UserInterface)]
        public void SelectedFolderChanged(object sender, Infrastructure.Interface.EventArgs<Folder> e)
        {
            try
            {
                // The previous SelectedSnippet is kept, but Publish is turned off, so it cannot be
                // sent while a folder is selected.
                this.SelectedFolder = e.Data;

                this.WorkItem.Commands["PublishSnippet"].Status = CommandStatus.Disabled;                
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70003);
            }
        }

        #endregion

        #endregion

        #region private event handlers

        private void GoHomeHandler(object sender, System.EventArgs e)
        {
            try
            {
                this.WorkItem.Commands["PublishSnippet"].Status = 
                    CommandStatus.Disabled;
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70020);
            }
        }

        //user has chosen to publish a snippet
        private void btnPublish_Click(object sender, System.EventArgs e)
        {
            // Both the toolbar button and the File menu item call this handler; both are also
            // invokers of PublishSnippet, which only SelectedSnippetChanged enables.
            try
            {   
                // user wants to publish a snippet to snipplr
                this.snipplrProvider.PublishSnippet(this.SelectedSnippet);

                // refresh snippets since that could have changed things
                this.LoadSnipplrSnippets();
            }
            catch (System.Exception ex)
            {
                // Wraps the cause with code 1006 so the exception service receives a
                // publish-specific message together with the original error.
                LanraFenException sipEx = new LanraFenException("Publish to Snipplr failed", ex,
                    1006);
                this.ExceptionService.HandleException(sipEx, 70004);
            }
        }

        private void btnSnipplrFolder_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the Snipplr home page in the default browser; btnSnipplr_Click also uses
                // this as its fallback.
                Process.Start(@"http://snipplr.com");
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70005);
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The delete happens on the server first, and OnSnippetRemoved runs only if that
                // call returns without throwing, so a failed delete leaves the snippet in the
                // tree.
                this.snipplrProvider.DeleteSnipplrSnippet(this.SelectedSnipplrSnippet);
                this.SelectedSnipplrSnippet.OnSnippetRemoved();
            }
            catch (System.Exception ex)
            {
                LanraFenException sipEx = new LanraFenException("Delete Snippet on Snipplr failed", ex, 
                    1007);
                this.ExceptionService.HandleException(sipEx, 70006);
            }
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Also runs through the CopySnipplrToClipboard command, which
                // RegisterSnippetContextMenu attaches to this handler.
                IFileSnippetService fileSnippetSvc = base.WorkItem.Services.Get<IFileSnippetService>();
                // The file snippet service turns the snippet into clipboard data; passing true to
                // SetDataObject keeps the data on the clipboard after the application exits.
                DataObject clipDobj = fileSnippetSvc.ConvertToDataObject(this.SelectedSnipplrSnippet);
                Clipboard.SetDataObject(clipDobj, true);
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70007);
            }
        }

        private void btnSnipplr_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the snippet's own page when it has a reference URL; with no selection or
                // an empty URL it falls through to the home page, the same page the folder's
                // Browse Online opens.
                if (this.SelectedSnipplrSnippet != null && !string.IsNullOrEmpty(this.SelectedSnipplrSnippet.ReferenceUrl))
                {
                    Process.Start(this.SelectedSnipplrSnippet.ReferenceUrl);
                }
                else
                {
                    this.btnSnipplrFolder_Click(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70008);
            }
        }

       //user clicking to refresh the list of snippets
        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Rebuilds the whole root folder and raises SnipplrReady again, or does nothing
                // when the key is empty or the folder is hidden.
                this.LoadSnipplrSnippets();                
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70009);
            }
        }

        //user is changinge their snipplr settings
        private void setAPIKey_Click(object sender, System.EventArgs e)
        {
            try
            {
                Services.Interface.IConfigurationService configService = base.WorkItem.Services.Get<Services.Interface.IConfigurationService>();
                Services.Interface.SnipItConfig config = configService.GetConfiguration();

                // pop a dialog that asks them for their api key.
                SnipplrDialog apiKeyDlg = new SnipplrDialog();
                apiKeyDlg.APIKey = config.SnipplrAPIKey;
                // Equivalent to UseDefaultProxy or not UseCustomProxySettings; for example, both
                // flags false gives true, and default false with custom true gives false.
                apiKeyDlg.UseDefault = (config.UseDefaultProxy || (!config.UseDefaultProxy && !config.UseCustomProxySettings));
                apiKeyDlg.ProxyServer = config.ProxyServerAddress;
                apiKeyDlg.UseCredentials = config.UseProxyCredentials;
                apiKeyDlg.UserName = config.ProxyUserName;
                apiKeyDlg.Password = config.ProxyPassword;
                apiKeyDlg.Domain = config.ProxyDomain;

                if (apiKeyDlg.ShowDialog() == DialogResult.OK)
                {
                    // the user clicked OK to save these settings. we need to save 
                    // the file to the configuration so we can use it the next time we
                    // start up.
                    config.SnipplrAPIKey = apiKeyDlg.APIKey;
                    // The two proxy flags are saved as opposites, so after saving exactly one of
                    // them is true.
                    config.UseDefaultProxy = apiKeyDlg.UseDefault;
                    config.UseCustomProxySettings = !apiKeyDlg.UseDefault;
                    config.ProxyServerAddress = apiKeyDlg.ProxyServer;
                    config.UseProxyCredentials = apiKeyDlg.UseCredentials;
                    config.ProxyUserName = apiKeyDlg.UserName;
                    config.ProxyPassword = apiKeyDlg.Password;
                    config.ProxyDomain=apiKeyDlg.Domain;
                    // Saved before ClearProxy and IsKeyValid, so anything they read from the
                    // configuration service sees the new values.
                    configService.SaveConfiguration(config);
                    // Show and Refresh are usable only while a key is set, matching the start-up
                    // rule in RegisterMenu.
                    this.showSnipplr.Enabled = !string.IsNullOrEmpty(config.SnipplrAPIKey);
                    this.btnRefresh.Enabled = !string.IsNullOrEmpty(config.SnipplrAPIKey);
                    this.snipplrProvider.ClearProxy();

                    // An invalid key only shows a message; the settings entered stay saved.
                    if (this.snipplrProvider.IsKeyValid())
                    {                    
                        // go ahead and show snipplr snippets
                        // however, need to first determine if they already have a menu
                        // item check
                        if (!config.ShowSnipplrFolder)
                        {
                            this.showSnipplr_Click(sender, e);
                        }

                        this.LoadSnipplrSnippets();
                    }
                    else
                    {
                        MessageBox.Show("Could not load Snippets from Snipplr. Please verify you have correctly specified the correct API Key and your connection settings are correct.");
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70010);
            }
        }

        /// <summary>
        /// Flips ShowSnipplrFolder and saves it, then builds a new root folder when shown or raises
        /// removal on the existing root when hidden.
        /// </summary>
        private void showSnipplr_Click(object sender, System.EventArgs e)
        {
            try
            {
                Services.Interface.IConfigurationService configService = base.WorkItem.Services.Get<Services.Interface.IConfigurationService>();
                Services.Interface.SnipItConfig config = configService.GetConfiguration();

                // toggle the check on the control
                config.ShowSnipplrFolder = !config.ShowSnipplrFolder;
                // Keeps the menu check in step with the stored flag, which RegisterMenu also reads
                // at start-up.
                this.showSnipplr.Checked = config.ShowSnipplrFolder;
                configService.SaveConfiguration(config);

                if(config.ShowSnipplrFolder)
                {
                    this.LoadSnipplrSnippets();
                }
                else
                {
                    // Nothing needs to be removed when no root folder has been built yet.
                    if (this._Root != null)
                    {
                        // remove the folder from the tree
                        this._Root.OnFolderRemoved();
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.ExceptionService.HandleException(ex, 70011);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds a new SnipplrFolder each time; its constructor reads persisted files and, with a
        /// valid key, fetches favorites and published snippets. The old root is replaced, and
        /// callers must catch exceptions because this method has no catch of its own.
        /// </summary>
        private void LoadSnipplrSnippets()
        {
            Services.Interface.IConfigurationService configService = base.WorkItem.Services.Get<Services.Interface.IConfigurationService>();
            Services.Interface.SnipItConfig config = configService.GetConfiguration();

            // if we don't have an API key, we don't need to bother
            if(!string.IsNullOrEmpty(config.SnipplrAPIKey) && config.ShowSnipplrFolder)
            {
                this._Root = new SnipplrFolder(base.WorkItem);
                this._Root.Name = "Snipplr Snippets";
                // With no subscriber the folder is still built and stored in _Root, but nobody is
                // told about it.
                if (SnipplrReady != null)
                {
                    this.SnipplrReady(this, new Infrastructure.Interface.EventArgs<Folder>(this._Root));
                }
            }
        }

        /// <summary>
        /// Sets the initial check and enabled state from the saved configuration, so Show and
        /// Refresh start disabled when there is no key, then hooks up the handlers and adds the
        /// menu to the TopLevelMenu site.
        /// </summary>
        private void RegisterMenu()
        {
            Services.Interface.IConfigurationService configService = base.WorkItem.Services.Get<Services.Interface.IConfigurationService>();
            Services.Interface.SnipItConfig config = configService.GetConfiguration();
            this.showSnipplr.Checked = config.ShowSnipplrFolder;
            this.showSnipplr.Click += new System.EventHandler(this.showSnipplr_Click);
            this.showSnipplr.Enabled = !string.IsNullOrEmpty(config.SnipplrAPIKey);
            this.setAPIKey.Click += new EventHandler(this.setAPIKey_Click);
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            this.btnRefresh.Enabled = !string.IsNullOrEmpty(config.SnipplrAPIKey);

            this.snipplrMenu.DropDownItems.Add(this.showSnipplr);
            this.snipplrMenu.DropDownItems.Add(this.btnRefresh);
            this.snipplrMenu.DropDownItems.Add(this.setAPIKey);

            this.WorkItem.UIExtensionSites["TopLevelMenu"].Add(this.snipplrMenu);
        }

        /// <summary>
        /// Both items reuse existing handlers, so Refresh here behaves exactly like the top-menu
        /// Refresh.
        /// </summary>
        private void RegisterFolderContextMenu()
        {
            ToolStripMenuItem menuSnipplr = new ToolStripMenuItem("Browse Online");
            ToolStripMenuItem menuRefresh = new ToolStripMenuItem("Refresh");
            this.WorkItem.UIExtensionSites["SnipplrFolderContextMenu"].Add(menuSnipplr);
            this.WorkItem.UIExtensionSites["SnipplrFolderContextMenu"].Add(menuRefresh);

            menuSnipplr.Click += new System.EventHandler(this.btnSnipplrFolder_Click);
            menuRefresh.Click+=new System.EventHandler(this.btnRefresh_Click);
        }

        /// <summary>
        /// The toolbar button and the File menu item are both invokers of PublishSnippet, so the
        /// command's status enables or disables both; each item also has its own Click handler that
        /// does the publishing.
        /// </summary>
        private void RegisterToolbar()
        {
            ToolStripButton btnPublish = new ToolStripButton("Publish");
            ToolStripMenuItem mnuPublish = new ToolStripMenuItem("Publish Snippet to Snipplr");
            // A fixed 50 by 40 size with AutoSize off and no image scaling keeps the button at
            // this size whatever the image size is.
            int width = 50;
            int height = 40;

            btnPublish.DisplayStyle = ToolStripItemDisplayStyle.Image;            
            btnPublish.ToolTipText = "Publish Snippet to Snipplr";
            btnPublish.Image = Properties.Resources.Publish;
            btnPublish.ImageScaling = ToolStripItemImageScaling.None;
            btnPublish.AutoSize = false;
            btnPublish.Width = width;
            btnPublish.Height = height;
            this.WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"].Add(btnPublish);
            this.WorkItem.Commands["PublishSnippet"].AddInvoker(btnPublish, "Click");
            btnPublish.Click += new System.EventHandler(this.btnPublish_Click);

            // register file menu item for publishing
            this.WorkItem.RootWorkItem.UIExtensionSites["FileMenuSnippetActions"].Add(mnuPublish);
            this.WorkItem.Commands["PublishSnippet"].AddInvoker(mnuPublish, "Click");
            mnuPublish.Click += new System.EventHandler(this.btnPublish_Click);
            
            Services.Interface.IConfigurationService configService = WorkItem.Services.Get<Services.Interface.IConfigurationService>();
            Services.Interface.SnipItConfig config = configService.GetConfiguration();
            // Publish starts disabled and stays that way until SelectedSnippetChanged sees a
            // snippet selected while a key is set.
            base.WorkItem.Commands["PublishSnippet"].Status = CommandStatus.Disabled;
        }

        private void RegisterSnippetContextMenu()
        {   
            ToolStripMenuItem menuSnipplr = new ToolStripMenuItem("Browse Online");
            ToolStripMenuItem menuCopy = new ToolStripMenuItem("Copy to Clipboard");
            ToolStripMenuItem menuRemove = new ToolStripMenuItem("Remove");
            // A menu item has one owner, so the search results get their own copy item; it runs
            // the same command as Ctrl+C.
            ToolStripMenuItem menuCopyResult = new ToolStripMenuItem("Copy to Clipboard");

            // Items appear in the order they are added, so the Snipplr context menu lists Browse
            // Online, then Copy, then Remove.
            this.WorkItem.UIExtensionSites["SnipplrContextMenu"].Add(menuSnipplr);
            this.WorkItem.UIExtensionSites["SnipplrContextMenu"].Add(menuCopy);
            this.WorkItem.UIExtensionSites["SnipplrSearchResultContextMenu"].Add(menuCopyResult);
            this.WorkItem.UIExtensionSites["SnipplrContextMenu"].Add(menuRemove);

            menuSnipplr.Click += new EventHandler(this.btnSnipplr_Click);
            menuCopy.Click += new EventHandler(this.btnCopy_Click);
            menuRemove.Click += new EventHandler(this.btnRemove_Click);

            // The copy handler is attached to the root-level command, so any invoker of that
            // command, including the search-result item, copies SelectedSnipplrSnippet.
            this.WorkItem.RootWorkItem.Commands["CopySnipplrToClipboard"].ExecuteAction += this.btnCopy_Click;
            this.WorkItem.RootWorkItem.Commands["CopySnipplrToClipboard"].AddInvoker(menuCopyResult, "Click");
        }

        #endregion
    }
}
