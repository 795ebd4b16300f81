/*
 * Hosts a snippet's description header above a tabbed area, registers the tab area and a top deck
 * area as named workspaces in its WorkItem, and shows a breadcrumb part in the top one. The header
 * switches between a read-only label with an edit link and an editable combo box. A presenter
 * injected through the Presenter setter gets this view as its View; load, text edits, Ctrl+S and
 * clicks are forwarded to it, and any exception is passed to its HandleException with a code for
 * each handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;
using LanraFen.DetailUI.Constants;

namespace LanraFen.DetailUI
{
    [SmartPart]
    public partial class DetailWorkspace : UserControl, IDetailWorkspace
    {
        public DetailWorkspace([ServiceDependency] WorkItem item)
        {
            InitializeComponent();
            _WorkItem = item;
            // The names "TabWorkspace" and "DetailTop" are the keys other code uses to reach these
            // workspaces through the WorkItem, so they must not change.
            this._WorkItem.Workspaces.Add(_tabbedGroups, "TabWorkspace");
            this._WorkItem.Workspaces.Add(detailTop, "DetailTop");

            SnippetBreadCrumb snippetBreadCrumb = _WorkItem.SmartParts.AddNew<SnippetBreadCrumb>();
            _WorkItem.Workspaces["DetailTop"].Show(snippetBreadCrumb);

        }

        private WorkItem _WorkItem;

        /// <summary>
        /// OnLoad and every handler use _presenter, which is set only by the Presenter setter, so
        /// it must be injected before the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();
                // If OnViewReady throws, this call is skipped and the error goes to
                // HandleException instead.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 52000);
            }
        }

        /// <summary>
        /// The presenter calls this on ApplicationClosing. Any existing file is removed first, then
        /// the current layout is written to the same path that LoadTabLayout reads.
        /// </summary>
        public void SaveTabLayout()
        {
            if(File.Exists(Constants.Constants.TabConfigPath))
            {
                File.Delete(Constants.Constants.TabConfigPath);
            }

            _tabbedGroups.SaveConfigToFile(Constants.Constants.TabConfigPath);
        }

        public void LoadTabLayout()
        {
            // With no saved file, the layout from InitializeComponent stays as it is.
            if(File.Exists(Constants.Constants.TabConfigPath))
            {
                _tabbedGroups.LoadConfigFromFile(Constants.Constants.TabConfigPath);
            }
        }

        private void _ShowDescriptionTextBox()
        {
            lnkEdit.Visible = false;
            lblDescription.Visible = false;
            lblDescPrompt.Visible = true;
            txtDescription.Visible = true;
        }

        private void _ShowDescriptionLabel()
        {
            lnkEdit.Visible = true;
            lblDescription.Visible = true;
            lblDescPrompt.Visible = false;
            txtDescription.Visible = false;
        }

        /// <summary>
        /// Keeps the drop-down as a most-recent-first list with no repeats. Example: items
        /// ["b","a"] and text "a" give index 1, which is removed, leaving ["b"]; inserting at 0
        /// gives ["a","b"]. Empty text is inserted as well.
        /// </summary>
        public void AddRecent()
        {
            string text = txtDescription.Text;
            int index = txtDescription.Items.IndexOf(text);
            if(index != -1)
            {
                txtDescription.Items.RemoveAt(index);
            }

            //always add at the top
            txtDescription.Items.Insert(0, text);
        }

        //IDetailWorkspace implementation
        private Snippet _SelectedSnippet;
        public Snippet SelectedSnippet
        {
            get { return _SelectedSnippet; }
            set { _SelectedSnippet = value; }
        }

        /// <summary>
        /// With no selection, the label takes whatever is typed in the box. This is the path after
        /// saving a new snippet, where the presenter has left SelectedSnippet null.
        /// </summary>
        public void DisplayExisting()
        {
            if (SelectedSnippet != null)
            {
                lblDescription.Text = SelectedSnippet.Description;
                txtDescription.Text = SelectedSnippet.Description;
            } 
            else
            {
                lblDescription.Text = txtDescription.Text;
            }
            _ShowDescriptionLabel();
        }

        public void DisplayNew()
        {
            // Setting Text raises TextChanged, so this can reach EnableSave.
            txtDescription.Text = "";
            lblDescription.Text = "";
            _ShowDescriptionTextBox();
        }

        /// <summary>
        /// Only shows or hides the edit link; the control itself stays usable.
        /// </summary>
        public bool Enabled
        {
            set
            {
                lnkEdit.Visible = value;
            }
        }

        public string Description
        {
            get
            {
                return txtDescription.Text;
            }
        }

        /// <summary>
        /// Programmatic text changes also arrive here; EnableSave stays silent only while the
        /// presenter's isChanging flag is set.
        /// </summary>
        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.EnableSave();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 52002);
            }
        }

        private TreeControlStyles _TreeStyle;
        public TreeControlStyles TreeStyle
        {
            get { return _TreeStyle; }
            set
            {
                _TreeStyle = value;
                // Each Dock and Doc pair maps to the same visual style. For a value not listed,
                // _TreeStyle is still stored but the tab style stays as it was.
                switch (value)
                {
                    case TreeControlStyles.VS2005Dock:
                    case TreeControlStyles.VS2005Doc:
                        _tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
                        break;
                    case TreeControlStyles.VS2003Dock:
                    case TreeControlStyles.VS2003Doc:
                        _tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
                        break;
                    case TreeControlStyles.OfficeDock:
                    case TreeControlStyles.OfficeDoc:
                        _tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2000;
                        break;
                    case TreeControlStyles.OfficeXPDock:
                    case TreeControlStyles.OfficeXPDoc:
                        _tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
                        break;
                    case TreeControlStyles.Schema:
                        _tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.Schema;
                        break;
                    default:
                        break;
                }
            }
        }

        private void _tabbedGroups_PageCloseRequest(Crownwood.DotNetMagic.Controls.TabbedGroups tg, Crownwood.DotNetMagic.Controls.TGCloseRequestEventArgs e)
        {
            // Every close request is cancelled, so the user can never close a tab page.
            e.Cancel = true;
        }

        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Modifiers must equal Control alone, so Ctrl+Shift+S does not save.
                if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
                {
                    // The presenter runs the "SaveSnippet" command rather than saving here.
                    _presenter.SaveSnippet();
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 52052);
            }
        }

        private void lnkEdit_Click(object sender, EventArgs e)
        {
            try
            {
                _ShowDescriptionTextBox();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 52001);
            }
        }

        private DetailWorkspacePresenter _presenter;

        //Dispose of everything on close.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_presenter != null)
                {
                    // The presenter is disposed with the view that owns it.
                    _presenter.Dispose();
                }
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// All view classes need to implement this method to enable WinForms to set the presenter
        /// </summary>
        [CreateNew]
        public DetailWorkspacePresenter Presenter
        {
            set
            {
                _presenter = value;
	            // Gives the presenter its back reference, so its View calls reach this control.
	            _presenter.View = this;
            }
        }
    }
}
