/*
 * Builds the detail window's shell from a menu bar, a toolbar, a status bar and a deck workspace,
 * then registers these with the composite UI work item so other code can place views and commands
 * into them. The framework supplies the work item to the constructor and a new presenter through
 * the Presenter setter, which links the presenter back to this view. On load the presenter is told
 * the view is ready. The ReadOnly and Edit flags show or hide status bar panels, TreeStyle maps a
 * chosen style onto the status bar and owning form, and disposing the control also disposes the
 * presenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.WinForms; // ie, the WorkItemLabel
using LanraFen.DetailUI.Interface;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Forms;
using System.Drawing;
using LanraFen.DetailUI.Interface.Constants;
using LanraFen.Services.Interface;


namespace LanraFen.DetailUI
{
    /// <summary>
    /// Marked as a smart part so the composite UI framework can handle this control as a view.
    /// </summary>
    [SmartPart]
    public class DetailShell : UserControl, IDetailShell
    {
        /// <summary>
        /// Backing field for TreeStyle; it holds the enum's default value until a style is set.
        /// </summary>
        TreeControlStyles _TreeStyle;

        /// <summary>
        /// Assigned only through the Presenter setter; OnLoad and Dispose both use it.
        /// </summary>
        DetailShellPresenter _presenter;

        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip detailMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip _mainToolStrip;
        private Crownwood.DotNetMagic.Controls.StatusBarControl _statusBar;
        /// <summary>
        /// Registered as "MainWindowWorkspace", so views shown in that workspace fill the shell's
        /// centre area.
        /// </summary>
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace DetailShellMain;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private Crownwood.DotNetMagic.Controls.StatusPanel statusPanel;
        /// <summary>
        /// Hidden at construction and shown only through the ReadOnly setter.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.StatusPanel ReadOnlyPanel;
        private Crownwood.DotNetMagic.Controls.StatusPanel EditModePanel;

        /// <summary>
        /// CreateNew makes the builder create a new presenter and pass it here; the setter then
        /// sets View so the presenter can call back into this control.
        /// </summary>
        [CreateNew]
        public DetailShellPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }


        /// <summary>
        /// ServiceDependency makes the builder supply the work item that owns this shell.
        /// </summary>
        public DetailShell(
            [ServiceDependency] WorkItem item
            )
        {
            // Must run first, because every registration below refers to controls that this call
            // creates.
            InitializeComponent();

            

            item.Workspaces.Add(this.DetailShellMain, "MainWindowWorkspace");

            // The same toolbar is also registered on the root work item in the next statement, so
            // both can reach it by the name "MainToolbar".
            item.UIExtensionSites.RegisterSite("MainToolbar", this.MainToolStrip);

            // duplicate the site for the presenter
            item.RootWorkItem.UIExtensionSites.RegisterSite("MainToolbar", this.MainToolStrip);

            // Register menus in a "FileMenu" site so that the resenter can 
            // add commands to these locations.
            item.UIExtensionSites.RegisterSite("FileMenu", this.fileToolStripMenuItem.DropDownItems);
            item.UIExtensionSites.RegisterSite("ViewMenu", this.viewToolStripMenuItem.DropDownItems);
            // Unlike its sibling menus, the clipboard menu is registered on the root work item
            // rather than on this one.
            item.RootWorkItem.UIExtensionSites.RegisterSite("ClipboardMenu", this.clipboardToolStripMenuItem.DropDownItems);
            item.UIExtensionSites.RegisterSite("OptionsMenu", this.optionsToolStripMenuItem.DropDownItems);
            item.UIExtensionSites.RegisterSite("HelpMenu", this.helpToolStripMenuItem.DropDownItems);

            // And add the toplevelmenu item so that we can show/hide it.
            item.RootWorkItem.UIExtensionSites.RegisterSite("TopLevelMenu", this.optionsToolStripMenuItem);

            // Docking right keeps both panels at the far end of the status bar, away from the
            // message panel.
            ReadOnlyPanel.Dock = DockStyle.Right;
            EditModePanel.Dock = DockStyle.Right;

            // Both panels stay hidden until the presenter sets ReadOnly or Edit.
            ReadOnlyPanel.Visible = false;
            EditModePanel.Visible = false;

        }

        /// <summary>
        /// The presenter is told the view is ready before base.OnLoad, so it runs before any Load
        /// handlers; if it throws, docking and base.OnLoad are skipped and the exception goes to
        /// HandleException with code 51000.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();

                // Fill makes the shell take up its parent's whole client area.
                this.Dock = DockStyle.Fill;

                base.OnLoad(e);

            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex
                    , 51000);
            }
        }
        public ToolStrip MainToolStrip
        {
            get { return this._mainToolStrip;}
        }

        #region IDetailShell Members




        /// <summary>
        /// Reads and writes the text of the first status panel, which sizes itself to its contents.
        /// </summary>
        public string StatusMessage
        {
            get
            {
                return this.statusPanel.Text;
            }
            set
            {
                this.statusPanel.Text = value;
            }
        }

        #endregion

        /// <summary>
        /// Write-only; true shows the "READ ONLY" panel and false hides it.
        /// </summary>
        public bool ReadOnly 
        {
            set
            {
                if (value == false)
                {
                    ReadOnlyPanel.Visible = false;
                }
                else
                {
                    ReadOnlyPanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Write-only; true shows the "EDIT" panel and false hides it.
        /// </summary>
        public bool Edit
        {
            set
            {
                if (value == false)
                {
                    EditModePanel.Visible = false;
                }
                else
                {
                    EditModePanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Apply the selected visual style to the status bar and the owning form.
        /// </summary>
        public TreeControlStyles TreeStyle
        {
            get
            {
                return _TreeStyle;
            }
            // The value is stored before any styling, so the getter returns it even for values
            // that no case handles; in those cases nothing else changes.
            set
            {
                _TreeStyle = value;

                DotNetMagicForm dnmOwnerForm;
                // Every handled case uses this form, so a style can only be applied while the
                // control is hosted in a DotNetMagicForm.
                dnmOwnerForm = this.ParentForm as DotNetMagicForm;

                // Styles come in pairs that share one look; for example, VS2005Black gives the
                // Office2007Blue style with a light blue background and black text.
                switch (value)
                {
                    case TreeControlStyles.SnipIt:
                    case TreeControlStyles.Office2007Black:
                        this._statusBar.Style = VisualStyle.Office2007Black;
                        dnmOwnerForm.Style = VisualStyle.Office2007Black;

                        dnmOwnerForm.BackColor = Color.Gray;
                        dnmOwnerForm.ForeColor = Color.White;

                        break;

                    case TreeControlStyles.VS2005Black:
                    case TreeControlStyles.Office2007Blue:
                        this._statusBar.Style = VisualStyle.Office2007Blue;
                        dnmOwnerForm.Style = VisualStyle.Office2007Blue;

                        // color contrast the dotNetMagic window
                        dnmOwnerForm.BackColor = Color.LightBlue;
                        dnmOwnerForm.ForeColor = Color.Black;


                        break;

                    case TreeControlStyles.Desert:
                    case TreeControlStyles.Office2003:
                        this._statusBar.Style = VisualStyle.IDE2005;
                        dnmOwnerForm.Style = VisualStyle.IDE2005;

                        // The RGB values 250, 250, 250 give a near-white background, which the
                        // KtwoB case uses too.
                        dnmOwnerForm.BackColor = Color.FromArgb(250, 250, 250);
                        dnmOwnerForm.ForeColor = Color.Black;


                        break;

                    case TreeControlStyles.Office2007Silver:
                    case TreeControlStyles.Autumn:
                        this._statusBar.Style = VisualStyle.Office2007Silver;
                        dnmOwnerForm.Style = VisualStyle.Office2007Silver;

                        dnmOwnerForm.BackColor = Color.LightGray;
                        dnmOwnerForm.ForeColor = Color.Black;


                        break;

                    case TreeControlStyles.VS2005:
                    case TreeControlStyles.VS2008:
                        this._statusBar.Style = VisualStyle.MediaPlayerBlue;
                        dnmOwnerForm.Style = VisualStyle.MediaPlayerBlue;

                        // The VS2005, VS2010Light and VS2010Dark groups share this dark slate
                        // background with white text and differ only in the media player colour.
                        dnmOwnerForm.BackColor = Color.FromArgb(99, 108, 135);
                        dnmOwnerForm.ForeColor = Color.White;

                        break;

                    case TreeControlStyles.OtherOptions:
                    case TreeControlStyles.VS2010Light:
                        this._statusBar.Style = VisualStyle.MediaPlayerOrange;
                        dnmOwnerForm.Style = VisualStyle.MediaPlayerOrange;

                        dnmOwnerForm.BackColor = Color.FromArgb(99, 108, 135);
                        dnmOwnerForm.ForeColor = Color.White;

                        break;

                    case TreeControlStyles.VS2010Dark:
                    case TreeControlStyles.Office2007:

                        this._statusBar.Style = VisualStyle.MediaPlayerPurple;
                        dnmOwnerForm.Style = VisualStyle.MediaPlayerPurple;

                        dnmOwnerForm.BackColor = Color.FromArgb(99, 108, 135);
                        dnmOwnerForm.ForeColor = Color.White;

                        break;

                    // The only style without a partner; it maps to Office2003 with the same
                    // near-white background as the Desert group.
                    case TreeControlStyles.KtwoB:
                        this._statusBar.Style = VisualStyle.Office2003;
                        dnmOwnerForm.Style = VisualStyle.Office2003;

                        dnmOwnerForm.BackColor = Color.FromArgb(250, 250, 250);
                        dnmOwnerForm.ForeColor = Color.Black;

                        break;

                }
            }

        }

        /// <summary>
        /// Managed objects are released only when disposing is true; base.Dispose runs last in
        /// every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// DetailShellMain is added first, so it sits at the front of the z-order and WinForms
        /// docks it last; Fill then gives it only the space the menu, toolbar and status bar leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.detailMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainToolStrip = new System.Windows.Forms.ToolStrip();
            this._statusBar = new Crownwood.DotNetMagic.Controls.StatusBarControl();
            this.statusPanel = new Crownwood.DotNetMagic.Controls.StatusPanel();
            this.DetailShellMain = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.ReadOnlyPanel = new Crownwood.DotNetMagic.Controls.StatusPanel();
            this.EditModePanel = new Crownwood.DotNetMagic.Controls.StatusPanel();
            this.detailMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // detailMenu
            // 
            this.detailMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.clipboardToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.detailMenu.Location = new System.Drawing.Point(0, 0);
            this.detailMenu.Name = "detailMenu";
            this.detailMenu.Size = new System.Drawing.Size(814, 24);
            this.detailMenu.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // clipboardToolStripMenuItem
            // 
            this.clipboardToolStripMenuItem.Name = "clipboardToolStripMenuItem";
            this.clipboardToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.clipboardToolStripMenuItem.Text = "&Clipboard";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // _mainToolStrip
            // 
            this._mainToolStrip.Location = new System.Drawing.Point(0, 24);
            this._mainToolStrip.Name = "_mainToolStrip";
            this._mainToolStrip.Size = new System.Drawing.Size(814, 25);
            this._mainToolStrip.TabIndex = 1;
            // 
            // _statusBar
            // 
            this._statusBar.Location = new System.Drawing.Point(0, 388);
            this._statusBar.Name = "_statusBar";
            this._statusBar.StatusPanels.AddRange(new Crownwood.DotNetMagic.Controls.StatusPanel[] {
            this.statusPanel,
            this.ReadOnlyPanel,
            this.EditModePanel});
            this._statusBar.Size = new System.Drawing.Size(814, 25);
            this._statusBar.TabIndex = 2;
            // 
            // statusPanel
            // 
            this.statusPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.statusPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.statusPanel.AutoSize = true;
            this.statusPanel.AutoSizing = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statusPanel.Location = new System.Drawing.Point(2, 2);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.RequestedWidth = 1000;
            this.statusPanel.Size = new System.Drawing.Size(0, 19);
            this.statusPanel.TabIndex = 0;
            // 
            // DetailShellMain
            // 
            this.DetailShellMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DetailShellMain.Location = new System.Drawing.Point(0, 49);
            this.DetailShellMain.Name = "DetailShellMain";
            this.DetailShellMain.Size = new System.Drawing.Size(814, 339);
            this.DetailShellMain.TabIndex = 3;
            this.DetailShellMain.Text = "deckWorkspace1";
            // 
            // ReadOnlyPanel
            // 
            this.ReadOnlyPanel.Alignment = System.Drawing.StringAlignment.Far;
            this.ReadOnlyPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.ReadOnlyPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.ReadOnlyPanel.AutoSize = true;
            this.ReadOnlyPanel.AutoSizing = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.ReadOnlyPanel.Location = new System.Drawing.Point(2, 2);
            this.ReadOnlyPanel.Name = "ReadOnlyPanel";
            this.ReadOnlyPanel.Size = new System.Drawing.Size(398, 19);
            this.ReadOnlyPanel.TabIndex = 0;
            this.ReadOnlyPanel.Text = "READ ONLY";
            // 
            // EditModePanel
            // 
            this.EditModePanel.Alignment = System.Drawing.StringAlignment.Far;
            this.EditModePanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.EditModePanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.EditModePanel.AutoSizing = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.EditModePanel.Location = new System.Drawing.Point(2, 2);
            this.EditModePanel.Name = "EditModePanel";
            this.EditModePanel.Size = new System.Drawing.Size(398, 19);
            this.EditModePanel.TabIndex = 0;
            this.EditModePanel.Text = "EDIT";
            // 
            // DetailShell
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DetailShellMain);
            this.Controls.Add(this._statusBar);
            this.Controls.Add(this._mainToolStrip);
            this.Controls.Add(this.detailMenu);
            this.Name = "DetailShell";
            this.Size = new System.Drawing.Size(814, 413);
            this.detailMenu.ResumeLayout(false);
            this.detailMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }
}
