namespace LanraFen.DetailUI
{
	using System;
	using LanraFen.Infrastructure.Interface;
	using Microsoft.Practices.CompositeUI.WinForms;
	using Microsoft.Practices.CompositeUI.EventBroker;

    using LanraFen.Services.Interface;

	/// <summary>
	/// This presenter class handles View-Presenter communication for the SnippetBreadCrumbView view.
	/// </summary>
	public class SnippetBreadCrumbPresenter : Presenter<ISnippetBreadCrumb>
	{
        #region PUBLISHERS

        /// <summary>
        /// The event fires when a folder is clicked on
        /// </summary>
		[EventPublication("FolderSelected", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<Folder>> FolderSelected;

        /// <summary>
        /// Used when a breadcrumb is clicked; FolderSelected is published globally, so this bar's
        /// own SelectedFolderChanged rebuilds the trail too.
        /// </summary>
        public void SelectFolder(Folder folder)
        {
            if (FolderSelected != null)
            {
                FolderSelected(this, new Infrastructure.Interface.EventArgs<Folder>(folder));
            }
        }
        #endregion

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

        #region EVENT SUBSCRIBERS
        /// <summary>
        /// Handle the folders being added to the tree.
        /// </summary>
        /// <remarks>
        /// The subscription runs on the user interface thread.
        /// </remarks>
        [EventSubscription("AddFoldersToTree", ThreadOption.UserInterface)]
        public void FoldersInitialized(object sender, Infrastructure.Interface.EventArgs<System.Collections.Generic.List<LanraFen.Services.Interface.Folder>> e)
        {
            try
            {
                // An empty list leaves the breadcrumbs untouched; otherwise the first folder is
                // treated as initially selected.
                if ((e.Data.Count > 0))
                {
                    // Calls the handler directly rather than publishing, so only this bar updates.
                    SelectedFolderChanged(sender, new Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Folder>(e.Data[0]));
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, 54002);
            }
        }

        /// <summary>
        /// Handle the user selecting a folder.
        /// </summary>
        /// <remarks>
        /// Mark the EventSubscription with UserInterface to ensure that publishers of this event don't 
        /// create a conflict for this view.
        /// </remarks>
        [EventSubscription("FolderSelected", Thread = ThreadOption.UserInterface)]
        public void SelectedFolderChanged(object sender, Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Folder> e) 
        {
            try
            {
                // Cleared first so crumbs from the previous selection never remain.
                View.ClearBreadCrumbs();
                System.Collections.Generic.List<LanraFen.Services.Interface.Folder> folders = new System.Collections.Generic.List<LanraFen.Services.Interface.Folder>();

                //go back to the root drive to get the list of folders

                LanraFen.Services.Interface.Folder parent = e.Data;
                // Walks up from the selected folder to the top folder, collecting the selected one
                // first.
                while (parent != null)
                {
                    folders.Add(parent);
                    parent = parent.Parent;
                }

                // Reversed so crumbs run top folder to selected one; for Root > A > B the walk
                // gives B, A, Root.
                folders.Reverse();

                foreach (LanraFen.Services.Interface.Folder f in folders)
                {
                    View.AddFolderCrumb(f);
                }

            }
            catch (Exception ex)
            {
                HandleException(ex, 54003);
            }
        }

        /// <summary>
        /// Handle the user selecting a snippet.
        /// </summary>
        /// <remarks>
        /// Mark the EventSubscription with UserInterface to ensure that publishers of this event don't 
        /// create a conflict for this view.
        /// </remarks>
        [EventSubscription("SnippetSelected", Thread = ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Snippet> e) 
        {
            try
            {
                View.ClearBreadCrumbs();
                System.Collections.Generic.List<LanraFen.Services.Interface.Folder> folders = new System.Collections.Generic.List<LanraFen.Services.Interface.Folder>();

                // Starts at the snippet's own folder; the snippet itself is appended last as its
                // own crumb.
                LanraFen.Services.Interface.Folder parent = e.Data.ParentFolder;
                while (parent != null)
                {
                    folders.Add(parent);
                    parent = parent.Parent;
                }

                folders.Reverse();

                foreach (LanraFen.Services.Interface.Folder f in folders)
                {
                    View.AddFolderCrumb(f);
                }

                // Added after all folder crumbs so the snippet appears at the end of the path.
                View.AddSnippetCrumb(e.Data);
            }
            catch (Exception ex)
            {
                HandleException(ex, 54004);
            }
        }

        /// <summary>
        /// Handle the user selecting a snippet from the clipboard history.
        /// </summary>
        /// <remarks>
        /// Mark the EventSubscription with UserInterface to ensure that publishers of this event don't 
        /// create a conflict for this view.
        /// </remarks>
        [EventSubscription("ClipboardSnippetSelected", Thread = ThreadOption.UserInterface)]
        public void ClipboardSnippetSelected(object sender, Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Snippet> e)
        {
            // Clipboard history items get a fixed label in place of a folder path.
            View.ClearBreadCrumbs();
            View.AddLabel("Clipboard History");
        }

        /// <summary>
        /// Handle the user selecting a snippet from snipplr.
        /// </summary>
        /// <remarks>
        /// Mark the EventSubscription with UserInterface to ensure that publishers of this event don't 
        /// create a conflict for this view.
        /// </remarks>
        [EventSubscription("SnipplrSnippetSelected", Thread = ThreadOption.UserInterface)]
        public void SnipplrSnippetSelected(object sender, Infrastructure.Interface.EventArgs<LanraFen.Services.Interface.Snippet> e)
        {
            // This handler has no try/catch, so a snippet without a parent folder or grandparent
            // folder raises a null reference exception to the caller.
            View.ClearBreadCrumbs();
            View.AddLabel("Snipplr");
            View.AddLabel(">");
            // Shows only two folder levels: the parent folder's parent, then the parent folder.
            View.AddLabel(e.Data.ParentFolder.Parent.Name);
            View.AddLabel(">");
            View.AddLabel(e.Data.ParentFolder.Name);
        }
        #endregion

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

	}
}
