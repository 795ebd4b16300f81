namespace LanraFen.DetailUI
{
    using System;
    using System.Windows.Forms;
    using LanraFen.Infrastructure.Interface;
    using LanraFen.Services.Interface;
    using Microsoft.Practices.CompositeUI.EventBroker;

    /// <summary>
    /// Presents one folder's child folders and snippets, publishes selection, delete and drag-drop
    /// events, and keeps the status bar count in step with the shown folder.
    /// </summary>
    public class FolderViewPresenter : Presenter<IFolderView>
    {

        /// <summary>
        /// While true, incoming FolderSelected events leave the view and status bar unchanged;
        /// nothing in this class sets it, so whoever sets it must clear it again.
        /// </summary>
        internal bool DisableUpdates { get; set; }

        #region INITIALIZE

        /// <summary>
        /// Handle when the view has been added to its workspace.
        /// </summary>
        /// <remarks>
        /// Override this method to provide additional behavior when this view has been loaded. 
        /// 
        /// This method is invoked when the view has been created and added to its parent 
        /// workspace.  You may override this method to initialize stuff in the view.
        /// </remarks>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        #endregion

        #region TERMINATE

        /// <summary>
        /// Close this presenter and release all resources when the view has been removed from its workspace.
        /// </summary>
        /// <remarks>
        /// The view has been removed from the workspace, is being disposed, and the presenter is being released.
        /// So, this is a chance to clean up any event subscriptions the presenter might have with objects
        /// external to this mvp set.  You might also cleanup any ui resources that the view used that are
        /// external to the view.
        /// </remarks>
        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Handle the user selecting a folder.
        /// </summary>
        /// <remarks>
        /// The subscription runs on the user interface thread.
        /// </remarks>
        [EventSubscription("FolderSelected", Thread = ThreadOption.UserInterface)]
        public void SelectedFolderChanged(object sender, Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Folder> e)
        {
            try
            {
                if (!DisableUpdates)
                {
                    // SelectedFolder is assigned before UpdateView and updateStatus because both
                    // read it; a null e.Data makes updateStatus throw, which is caught and
                    // reported.
                    View.SelectedFolder = e.Data;
                    View.UpdateView();
                    updateStatus();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, 53008);
            }
        }

        /// <summary>
        /// updates the status bar to the number of items in the folder
        /// </summary>
        private void updateStatus()
        {
            // Counts direct children only, subfolders plus snippets; a folder with 2 subfolders
            // and 3 snippets shows "5 Items". Throws if no folder is selected yet.
            int count = View.SelectedFolder.ChildFolders.Count + View.SelectedFolder.Snippets.Count;

            string message = string.Format("{0} Items", count);

            // Only a count of exactly one takes the singular, so zero reads "0 Items".
            if (count == 1)
            {
                message = string.Format("{0} Item", count);
            }

            if (UpdateStatus != null)
            {
                UpdateStatus(this, new Infrastructure.Interface.EventArgs<string>(message));
            }
        }

        #endregion

        #region PUBLISHERS

        /// <summary>
        /// The event fires when a snippet is clicked on
        /// </summary>
        [EventPublication("SnippetSelected", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Snippet>> SnippetSelected;

        /// <summary>
        /// The event fires when a folder is clicked on
        /// </summary>
        [EventPublication("FolderSelected", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Folder>> FolderSelected;

        /// <summary>
        /// The event fires to update the temporary part of the status bar
        /// </summary>
        [EventPublication("StatusUpdate", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<string>> UpdateStatus;

        /// <summary>
        /// The event fires when a snippet is deleted.  
        /// </summary>
        [EventPublication("SnippetDeleted", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Snippet>> SnippetDeleted;

        /// <summary>
        /// The event fires when a folder is deleted.  
        /// </summary>
        [EventPublication("FolderDeleted", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Folder>> FolderDeleted;

        /// <summary>
        /// The event fires when something is dragged from another location and dragged into the listview
        /// </summary>
        [EventPublication("TextDragDropped", PublicationScope.Global)]
        public event EventHandler<SnippetEventArgs> TextDragDropped;
        
        #endregion

        public void SetSnippetSelected(Snippet snippet)
        {
            // The snippet is only refreshed when someone listens, so with no subscribers it is not
            // brought up to date.
            if (SnippetSelected != null)
            {
                // Refreshed before publishing so subscribers receive current contents.
                snippet.EnsureUpTodate();
                SnippetSelected(this, new Infrastructure.Interface.EventArgs<Snippet>(snippet));
            }
        }

        public void SetFolderSelected(LanraFen.Services.Interface.Folder folder)
        {
            if (FolderSelected != null)
            {
                FolderSelected(this, new Infrastructure.Interface.EventArgs<Folder>(folder));
            }
        }

        /// <summary>
        /// The event fires refresh the folder that has changed
        /// </summary>
        [EventPublication("RefreshFolder", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Folder>> FolderModified;


        /// <summary>
        /// Implements the public method for Add a folder to the file system
        /// </summary>
        /// <param name="subfolderName">The name of the new folder</param>
        /// <returns>True or False for SUCCESS</returns>
        public bool AddSubFolder(string subfolderName)
        {
            // A null result means the subfolder was not created; no events fire and the status bar
            // keeps the old count.
            Folder folder = View.SelectedFolder.CreateSubfolder(subfolderName);

            if (folder != null)
            {
                if (FolderModified != null)
                {
                    // Publishes the parent folder, not the new one, so listeners refresh the
                    // folder that gained a child.
                    FolderModified(this, new LanraFen.Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Folder>(View.SelectedFolder));
                }
                updateStatus();
                return true;
            }

            return false;

        }

        internal void Import()
        {
            // Runs the command on the root work item, where FolderImport is looked up; the count
            // is recomputed afterwards because the import may add items to the shown folder.
            base.WorkItem.RootWorkItem.Commands["FolderImport"].Execute();
            updateStatus();
        }

        internal void Export()
        {
            base.WorkItem.RootWorkItem.Commands["FolderExport"].Execute();
        }

        /// <summary>
        /// Renames the shown folder, then redraws the view before notifying listeners so the view
        /// already shows the new name.
        /// </summary>
        internal void RenameFolder(string folderName)
        {
            IFileSnippetService fileSnippetService = WorkItem.Services.Get<IFileSnippetService>();

            fileSnippetService.RenameFolder(View.SelectedFolder, folderName);

            View.UpdateView();

            if (FolderModified != null)
            {
                FolderModified(this, new Infrastructure.Interface.EventArgs<Folder>(View.SelectedFolder));
            }

        }

        internal void GoToParent()
        {
            // With no selected folder or at a top folder, falls back to the GoHome command instead
            // of selecting a null parent.
            if (View.SelectedFolder != null &&
                        View.SelectedFolder.Parent != null)
            {
                SetFolderSelected(View.SelectedFolder.Parent);
            }
            else
            {
                WorkItem.Commands["GoHome"].Execute();
            }
        }

        //helper method to create a dragdrop object from a snippet
        internal System.Windows.Forms.DataObject GetDataObject(Snippet snip)
        {
            IFileSnippetService fsService = WorkItem.Services.Get<IFileSnippetService>();
            // Passes false as the second argument of ConvertToDataObject.
            return fsService.ConvertToDataObject(snip, false);
        }

        /// <summary>
        /// handles when a text is dragged and dropped onto listview
        /// </summary>
        internal void SetTextDragDropped(SnippetEventArgs snippetEventArgs)
        {
            if (TextDragDropped != null)
            {
                TextDragDropped(this, snippetEventArgs);
            }
        }

        /// <summary>
        /// Unlike the single-argument overload, this renames any folder and neither refreshes the
        /// view nor raises RefreshFolder.
        /// </summary>
        internal void RenameFolder(Folder folder, string newName)
        {
            IFileSnippetService fileSnippetService = WorkItem.Services.Get<IFileSnippetService>();

            fileSnippetService.RenameFolder(folder, newName);
        }

        internal void RenameSnippet(Snippet snippet, string newName)
        {
            IFileSnippetService fileSnippetService = WorkItem.Services.Get<IFileSnippetService>();
            // The description is set on the object before saving, so the new name stays in memory
            // even if SaveSnippet throws.
            snippet.Description = newName;
            fileSnippetService.SaveSnippet(snippet);
        }

        /// <summary>
        /// Does no deletion itself; it only publishes SnippetDeleted, so nothing happens when no
        /// subscriber is attached.
        /// </summary>
        internal void DeleteSnippet(Snippet snippet)
        {
            if (SnippetDeleted != null)
            {
                SnippetDeleted(this, new LanraFen.Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Snippet>(snippet));
            }
        }

        /// <summary>
        /// Like DeleteSnippet, it only publishes FolderDeleted and removes nothing without a
        /// subscriber.
        /// </summary>
        internal void DeleteFolder(Folder folder)
        {
            if (FolderDeleted != null)
            {
                FolderDeleted(this, new LanraFen.Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Folder>(folder));
            }
        }

        internal void ShowFolderProperties(Folder folder)
        {
            IFileSnippetService fileSnippetService = WorkItem.Services.Get<IFileSnippetService>();
            fileSnippetService.ShowPropertiesDialog(folder);
        }

        internal void ShowSnippetProperties(Snippet snippet)
        {
            IFileSnippetService fileSnippetService = WorkItem.Services.Get<IFileSnippetService>();
            fileSnippetService.ShowPropertiesDialog(snippet);
        }
    }
}
