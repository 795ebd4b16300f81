using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// The home page: the snippet collections, with open, rename, delete, properties and new
    /// collection. Text dropped on it becomes a new snippet.
    /// </summary>
    [SmartPart]
    public partial class WelcomeView : UserControl, IWelcomeView
    {
        #region Private Variables

        private WelcomeViewPresenter _presenter;
        /// <summary>
        /// Starts empty: the presenter adds to it without assigning it first.
        /// </summary>
        private List<Folder> _Folders = new List<Folder>();

        #endregion

        /// <summary>
        /// ObjectBuilder creates the presenter and injects it here; the setter links it back.
        /// </summary>
        [CreateNew]
        public WelcomeViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public WelcomeView()
        {
            InitializeComponent();
            imageList.Images.Add(Properties.Resources.NewFolder);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57000);
            }
        }

        #region IWelcomeView Members

        public List<Folder> Folders
        {
            get { return _Folders; }
            set { _Folders = value; }
        }

        /// <summary>
        /// Rebuilds the list from Folders; each item's Tag holds its Folder.
        /// </summary>
        public void UpdateView()
        {
            collectionListView.BeginUpdate();
            collectionListView.Items.Clear();
            foreach (Folder folder in Folders)
            {
                ListViewItem item = new ListViewItem(folder.Name);
                item.ImageIndex = 0;
                item.Tag = folder;
                collectionListView.Items.Add(item);
            }
            collectionListView.EndUpdate();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// The collection of the one selected item, or null.
        /// </summary>
        private Folder _SelectedCollection()
        {
            if (collectionListView.SelectedItems.Count != 1)
                return null;
            return collectionListView.SelectedItems[0].Tag as Folder;
        }

        private void collectionListView_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                Folder folder = _SelectedCollection();
                if (folder != null)
                    _presenter.SetFolderSelected(folder);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57001);
            }
        }

        private void lnkNewCollection_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.NewCollection();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57002);
            }
        }

        private void ItemContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The menu acts on exactly one collection.
            if (collectionListView.SelectedItems.Count != 1)
                e.Cancel = true;
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (collectionListView.SelectedItems.Count == 1)
                collectionListView.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// The typed name goes to the file service; the list is then rebuilt from the folders.
        /// </summary>
        private void collectionListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                e.CancelEdit = true;
                Folder folder = (Folder)collectionListView.Items[e.Item].Tag;
                if (!string.IsNullOrEmpty(e.Label) && e.Label != folder.Name)
                {
                    _presenter.RenameFolder(folder, e.Label);
                    UpdateView();
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57003);
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Folder folder = _SelectedCollection();
                if (folder != null)
                    _presenter.DeleteFolder(folder);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57003);
            }
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Folder folder = _SelectedCollection();
                if (folder != null)
                    _presenter.ShowFolderProperties(folder);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57003);
            }
        }

        private void collectionListView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// A drop on a collection first selects it, so the new snippet is made there; a drop on
        /// empty space goes to the current folder.
        /// </summary>
        private void collectionListView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Point position = collectionListView.PointToClient(new Point(e.X, e.Y));
                ListViewHitTestInfo hitLocation = collectionListView.HitTest(position);
                Folder destinationFolder = null;
                if (hitLocation.Item != null)
                {
                    destinationFolder = (Folder)hitLocation.Item.Tag;
                    _presenter.SetFolderSelected(destinationFolder);
                }
                _presenter.SetTextDragDropped(new SnippetEventArgs(e.Data, null, destinationFolder));
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 57003);
            }
        }

        #endregion
    }
}
