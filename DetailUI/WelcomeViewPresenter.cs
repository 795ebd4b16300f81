/*
 * Keeps the welcome view's Folders list in step with folder events and reports the folder count as
 * status text. AddFoldersToTree and AddSnippetCollection add folders and subscribe to each one's
 * FolderRemoved. Folders leave the list through the DeleteFolder subscription, or through
 * folder_FolderRemoved, which sweeps out every folder flagged WasRemoved. Each change calls
 * UpdateView and then updateStatus, which publishes the count on "StatusUpdate". The view's own
 * actions are forwarded outward: selection, drag-drop and delete as published events, rename and
 * properties through the file service, and a new collection through a command.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;
using System.Collections.Generic;

namespace LanraFen.DetailUI
{
    public class WelcomeViewPresenter : Presenter<IWelcomeView>
    {
        public override void OnViewReady()
        {
            // The menu item and the tool button invoke the root work item's GoHome.
            WorkItem.RootWorkItem.Commands["GoHome"].ExecuteAction += HomeHandler;
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        [EventPublication("StatusUpdate")]
        public event EventHandler<EventArgs<string>> UpdateStatus;

        [EventPublication("TextDragDropped")]
        public event EventHandler<SnippetEventArgs> TextDragDropped;

        [EventPublication("FolderDeleted")]
        public event EventHandler<EventArgs<Folder>> FolderDeleted;

        #region Private Functions

        /// <summary>
        /// Builds text from the view's current count, for example 0 gives "0 Items", 1 gives "1
        /// Item" and 3 gives "3 Items"; nothing is sent without subscribers.
        /// </summary>
        private void updateStatus()
        {
            int nbrItems = base.View.Folders.Count;
            string status = string.Format("{0} Items", nbrItems);
            if (nbrItems == 1)
                status = string.Format("{0} Item", nbrItems);
            if (UpdateStatus != null)
                UpdateStatus(this, new EventArgs<string>(status));
        }

        #endregion

        #region Commands

        [CommandHandler("GoHome")]
        public void HomeHandler(object sender, System.EventArgs e)
        {
            try
            {
                updateStatus();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 57004);
            }
        }

        #endregion

        #region Events

        [EventSubscription("AddFoldersToTree", ThreadOption.UserInterface)]
        public void AddFoldersToTree(object sender, EventArgs<List<Folder>> e)
        {
            try
            {
                base.View.Folders.AddRange(e.Data);
                // Each added folder gets a FolderRemoved subscription so that a later removal
                // triggers the sweep.
                foreach (Folder folder in e.Data)
                    folder.FolderRemoved += new EventHandler(folder_FolderRemoved);
                base.View.UpdateView();
                updateStatus();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 57005);
            }
        }

        void folder_FolderRemoved(object sender, System.EventArgs e)
        {
            try
            {
                // Walks backwards so that Remove does not shift entries not yet visited, and
                // removes every flagged folder, not just the sender.
                for (int i = base.View.Folders.Count - 1; i >= 0; i--)
                {
                    Folder f = base.View.Folders[i];
                    if (f.WasRemoved)
                        base.View.Folders.Remove(f);
                }
                base.View.UpdateView();
                updateStatus();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 57006);
            }
        }

        [EventSubscription("AddSnippetCollection", ThreadOption.UserInterface)]
        public void AddSnippetCollection(object sender, EventArgs<Folder> e)
        {
            try
            {
                e.Data.FolderRemoved += new EventHandler(folder_FolderRemoved);
                base.View.Folders.Add(e.Data);
                base.View.UpdateView();
                updateStatus();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 57007);
            }
        }

        [EventSubscription("DeleteFolder", ThreadOption.UserInterface)]
        public void DeleteFolder(object sender, EventArgs<Folder> e)
        {
            try
            {
                // UpdateView runs only if the folder was in the list, but the status is
                // republished either way.
                if (base.View.Folders.IndexOf(e.Data) >= 0)
                {
                    base.View.Folders.Remove(e.Data);
                    base.View.UpdateView();
                }
                updateStatus();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 57008);
            }
        }

        [EventPublication("FolderSelected")]
        public event EventHandler<EventArgs<Folder>> FolderSelected;

        public void SetFolderSelected(Folder folder)
        {
            // Publishes the folder chosen in the view on "FolderSelected".
            if (FolderSelected != null)
                FolderSelected(this, new EventArgs<Folder>(folder));
        }

        public void NewCollection()
        {
            // The "NewCollection" command handler creates the collection; when one arrives through
            // "AddSnippetCollection", it is added to the list.
            base.WorkItem.Commands["NewCollection"].Execute();
        }

        #endregion

        #region IWelcomeViewClient Members

        internal void SetTextDragDropped(SnippetEventArgs snippetEventArgs)
        {
            // Forwards the view's drop arguments unchanged on "TextDragDropped".
            if (TextDragDropped != null)
                TextDragDropped(this, snippetEventArgs);
        }

        internal void RenameFolder(Folder folder, string newName)
        {
            IFileSnippetService fileService = base.WorkItem.Services.Get<IFileSnippetService>();
            // Renaming is left entirely to the file service; the list and status are not touched
            // here.
            fileService.RenameFolder(folder, newName);
        }

        /// <summary>
        /// Only publishes "FolderDeleted" and does not touch Folders; the list changes only when
        /// the DeleteFolder subscription or a folder's FolderRemoved fires.
        /// </summary>
        internal void DeleteFolder(Folder folder)
        {
            if (FolderDeleted != null)
                FolderDeleted(this, new EventArgs<Folder>(folder));
        }

        internal void ShowFolderProperties(Folder folder)
        {
            IFileSnippetService fileService = base.WorkItem.Services.Get<IFileSnippetService>();
            // The file service shows the properties dialog for the folder.
            fileService.ShowPropertiesDialog(folder);
        }

        #endregion
    }
}
