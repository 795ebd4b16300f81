/*
 * Shows the current folder's child folders and snippets in a list view and forwards user actions
 * to an injected presenter, which the control also disposes when it is disposed. The Presenter
 * setter hands this control to the presenter as its View. The presenter sets SelectedFolder and
 * calls UpdateView to refill the list. Each item's Tag holds the Folder or Snippet it stands for,
 * and the handlers branch on that type. Label editing serves both new-subfolder creation and
 * renaming, told apart by IsRenaming. Handler exceptions go to HandleException with a numeric
 * code.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.DetailUI.Properties;
using LanraFen.Services.Interface;

#endregion Usings


namespace LanraFen.DetailUI
{
    [SmartPart]
    public partial class FolderView : UserControl, IFolderView
    {
        #region Private Variables

        /// <summary>
        /// Injected work item; the constructor uses it to register the top workspace and add the
        /// breadcrumb.
        /// </summary>
        private WorkItem WorkItem;
        /// <summary>
        /// Tagless placeholder item added by btnSubFolder_Click and put into label edit.
        /// </summary>
        private ListViewItem itemEdited;
        /// <summary>
        /// Selects the AfterLabelEdit branch: true after the context-menu Rename, false after New
        /// Subfolder.
        /// </summary>
        private bool IsRenaming;
        /// <summary>
        /// Placeholder whose edit has already been handled; while it equals itemEdited, a further
        /// AfterLabelEdit adds no folder.
        /// </summary>
        private ListViewItem lastItem;
        /// <summary>
        /// Set through the Presenter setter; nearly every handler calls it, so it must be set
        /// before OnLoad.
        /// </summary>
        private FolderViewPresenter _presenter;
        #endregion Private Variables

        #region public

        #region properties
        /// <summary>
        /// Backing field for SelectedFolder; null until assigned, and UpdateView dereferences it.
        /// </summary>
        private Folder _SelectedFolder;
        /// <summary>
        /// Write-only injection point: ObjectBuilder creates a new presenter, and the setter wires
        /// the back-reference so the presenter can drive this view.
        /// </summary>
        [CreateNew]
        public FolderViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
        /// <summary>
        /// InitializeComponent must run first so folderTop exists; it is registered as "FolderTop"
        /// before the lookup by that name shows the breadcrumb.
        /// </summary>
        [InjectionConstructor]
        public FolderView([ServiceDependency] WorkItem item)
        {
            InitializeComponent();
            WorkItem = item;
            WorkItem.Workspaces.Add(folderTop, "FolderTop");

            //Add and show the breadcrumb in the FolderTop workspace
            SnippetBreadCrumb snippetBreadCrumb = WorkItem.SmartParts.AddNew<SnippetBreadCrumb>();
            WorkItem.Workspaces["FolderTop"].Show(snippetBreadCrumb);

            folderListView.AfterLabelEdit += new LabelEditEventHandler(folderListView_AfterLabelEdit);

        }

        /// <summary>
        /// Index 1 is "Details", so setting it raises cmbViewMode_SelectedIndexChanged and switches
        /// the list to View.Details after the presenter is ready.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();
                cmbViewMode.SelectedIndex = 1;
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53000);
            }
        }
        /// <summary>
        /// Assigning does not refresh the list; UpdateView must be called afterwards.
        /// </summary>
        public Folder SelectedFolder
        {
            get { return _SelectedFolder; }
            set { _SelectedFolder = value; }
        }
        /// <summary>
        /// Returns the header to label mode, dropping any open folder rename, then lists child
        /// folders (image 1) before snippets (image 0). Snippet subitems follow the Category and
        /// Tags column order.
        /// </summary>
        public void UpdateView()
        {
            lblDescription.Text = SelectedFolder.Name;
            txtFolderName.Text = SelectedFolder.Name;
            _ShowDescriptionLabel();
            folderListView.Items.Clear();
            ListViewItem item;
            foreach (Folder fd in SelectedFolder.ChildFolders)
            {
                item = new ListViewItem(fd.Name);
                item.ImageIndex = 1;
                item.Tag = fd;
                folderListView.Items.Add(item);
            }
            foreach (Snippet snippet in SelectedFolder.Snippets)
            {

                item = new ListViewItem(snippet.Description);
                item.SubItems.Add(snippet.Category);
                item.SubItems.Add(snippet.TagString);
                item.ImageIndex = 0;
                item.Tag = snippet;
                item.ToolTipText = snippet.PreviewText;
                folderListView.Items.Add(item);
            }
        }

        #endregion properties
        /// <summary>
        /// Also handles the Open menu item. It acts only on a single selection, and a Folder tag
        /// wins and returns before the Snippet check.
        /// </summary>
        private void folderListView_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                if (folderListView.SelectedItems.Count == 1)
                {
                    Folder folder = folderListView.SelectedItems[0].Tag as Folder;
                    if (folder != null)
                    {
                        _presenter.SetFolderSelected(folder);
                        return;
                    }
                    Snippet snippet = folderListView.SelectedItems[0].Tag as Snippet;
                    if (snippet != null)
                    {
                        _presenter.SetSnippetSelected(snippet);
                    }
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53001);
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Edit mode: hides the name label and link, shows prompt, text box and Rename button; the
        /// exact inverse of _ShowDescriptionLabel.
        /// </summary>
        private void _ShowDescriptionTextBox()
        {
            lnkEdit.Visible = false;
            lblDescription.Visible = false;
            lblDescPrompt.Visible = true;
            txtFolderName.Visible = true;
            btnRename.Visible = true;
        }
        private void _ShowDescriptionLabel()
        {
            lnkEdit.Visible = true;
            lblDescription.Visible = true;
            lblDescPrompt.Visible = false;
            txtFolderName.Visible = false;
            btnRename.Visible = false;
        }

        /// <summary>
        /// Combo text maps to the View enum by stripping spaces, e.g. "Large Icon" becomes
        /// "LargeIcon"; each item must match a View member name after that.
        /// </summary>
        private void cmbViewMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbViewMode.SelectedItem != null && cmbViewMode.SelectedItem.ToString() != string.Empty)
                {
                    folderListView.View = (View)Enum.Parse(typeof(View), cmbViewMode.SelectedItem.ToString().Replace(" ", ""));
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53003);
            }
        }

        /// <summary>
        /// The item has no Tag; the real folder is created only when the edit ends, by
        /// AfterLabelEdit calling AddSubFolder with the typed name.
        /// </summary>
        private void btnSubFolder_Click(object sender, EventArgs e)
        {
            try
            {
                IsRenaming = false;
                itemEdited = new ListViewItem("New Sub folder");
                itemEdited.ImageIndex = 1;
                folderListView.Items.Add(itemEdited);
                itemEdited.BeginEdit();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53004);
            }
        }

        /// <summary>
        /// e.Label is null when the user cancels or leaves the text unchanged, so no folder is
        /// added under the default name. Both branches cancel the edit, so the list shows new names
        /// only when the presenter refreshes it.
        /// </summary>
        private void folderListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                if (!IsRenaming)
                {
                    if (lastItem != itemEdited && !string.IsNullOrEmpty(e.Label))
                    {
                        // On a rejected name the placeholder goes back into edit mode so the user
                        // can try another name, and stays unmarked so that name is taken too.
                        if (!_presenter.AddSubFolder(e.Label))
                        {
                            itemEdited.BeginEdit();
                            e.CancelEdit = true;
                            return;
                        }
                    }
                    lastItem = itemEdited;
                    e.CancelEdit = true;
                }
                else
                {
                    // e.Item is an index into Items, not the item itself.
                    ListViewItem item = folderListView.Items[e.Item];
                    if (item.Tag is Snippet)
                    {
                        _presenter.RenameSnippet(item.Tag as Snippet, e.Label);
                    }
                    if (item.Tag is Folder)
                    {
                        _presenter.RenameFolder(item.Tag as Folder, e.Label);
                    }

                    e.CancelEdit = true;
                    // Re-announces the current folder so the presenter can refresh the list with
                    // the new name.
                    _presenter.SelectedFolderChanged(this, new LanraFen.Infrastructure.Interface.EventArgs<Folder>(SelectedFolder));
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53005);
            }
        }
        #endregion private

        private void buttonImport_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.Import();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53006);
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.Export();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53007);
            }
        }

        /// <summary>
        /// Renames the folder shown in the header to the text box value; the header returns to
        /// label mode only when UpdateView next runs.
        /// </summary>
        private void btnRename_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.RenameFolder(txtFolderName.Text);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53008);
            }
        }

        private void btnParentFolder_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.GoToParent();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53009);
            }
        }

        /// <summary>
        /// Suppresses the menu unless exactly one item is selected, matching the single-selection
        /// checks in the menu handlers.
        /// </summary>
        private void ItemContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (folderListView.SelectedItems.Count != 1)
                e.Cancel = true;
        }

        /// <summary>
        /// Switches the header to edit mode; the text box already holds the name set by UpdateView.
        /// </summary>
        private void lnkEdit_Click(object sender, EventArgs e)
        {
            try
            {
                _ShowDescriptionTextBox();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 53002);
            }
        }

        /// <summary>
        /// Only snippet items start a drag; the presenter builds the drag payload, and DoDragDrop
        /// returns only once the drop ends.
        /// </summary>
        private void folderListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem item = e.Item as ListViewItem;
            if (item != null)
            {
                Snippet snippet = item.Tag as Snippet;
                if (snippet != null)
                {
                    DataObject dataObject = _presenter.GetDataObject(snippet);
                    DoDragDrop(dataObject, DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Drop target depends on the hit item. On a folder it navigates there and passes that
        /// folder. On a snippet it passes the snippet with a null folder. On empty space it passes
        /// the current folder.
        /// </summary>
        private void folderListView_DragDrop(object sender, DragEventArgs e)
        {
            // e.X and e.Y are screen coordinates; HitTest needs client coordinates.
            Point position = folderListView.PointToClient(new Point(e.X, e.Y));
            ListViewHitTestInfo hitLocation = folderListView.HitTest(position);
            Folder destinationFolder = null;
            Snippet destinationSnippet = null;
            if (hitLocation != null && hitLocation.Item != null)
            {
                if (hitLocation.Item.Tag is Folder)
                {
                    destinationFolder = hitLocation.Item.Tag as Folder;
                    // DisableUpdates is true only for the duration of this navigation call.
                    _presenter.DisableUpdates = true;
                    _presenter.SetFolderSelected(destinationFolder);
                    _presenter.DisableUpdates = false;
                }
                if (hitLocation.Item.Tag is Snippet)
                {
                    destinationSnippet = hitLocation.Item.Tag as Snippet;
                }
            }
            else
            {
                destinationFolder = SelectedFolder;
            }
            _presenter.SetTextDragDropped(
                new SnippetEventArgs(
                    e.Data,
                    destinationSnippet,
                    destinationFolder));
        }

        /// <summary>
        /// Accepts every drag over the list; the drop handler and presenter decide what the data
        /// means.
        /// </summary>
        private void folderListView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Setting IsRenaming routes the coming AfterLabelEdit to the rename branch.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderListView.SelectedItems.Count == 1)
            {
                IsRenaming = true;
                folderListView.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// The Tag type picks the delete call; the current folder is re-announced afterwards even
        /// if the tag is neither type.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderListView.SelectedItems.Count == 1)
            {
                ListViewItem selectedItem = folderListView.SelectedItems[0];
                if (selectedItem.Tag is Snippet)
                {
                    _presenter.DeleteSnippet(selectedItem.Tag as Snippet);
                }
                if (selectedItem.Tag is Folder)
                {
                    _presenter.DeleteFolder(selectedItem.Tag as Folder);
                }
                _presenter.SelectedFolderChanged(this, new LanraFen.Infrastructure.Interface.EventArgs<Folder>(SelectedFolder));
            }
        }
        /// <summary>
        /// Opens the properties for the single selected item, chosen by its Tag type.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderListView.SelectedItems.Count == 1)
            {
                ListViewItem selectedItem = folderListView.SelectedItems[0];
                if (selectedItem.Tag is Snippet)
                {
                    _presenter.ShowSnippetProperties(selectedItem.Tag as Snippet);
                }
                if (selectedItem.Tag is Folder)
                {
                    _presenter.ShowFolderProperties(selectedItem.Tag as Folder);
                }
            }
        }
    }

}
