using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// Presenter for the Snippet Explorer window: it shows the published status text, keeps the
    /// READ ONLY and EDIT panels in step with the selection and edits, and applies the style.
    /// </summary>
    public class DetailShellPresenter : Presenter<IDetailShell>
    {
        /// <summary>
        /// Applies the configured style once the shell sits in its window.
        /// </summary>
        public override void OnViewReady()
        {
            IConfigurationService configService = base.WorkItem.Services.Get<IConfigurationService>();
            View.TreeStyle = configService.GetConfiguration().Style;
            base.OnViewReady();
        }

        #region Event handlers

        [EventSubscription("StatusUpdate", ThreadOption.UserInterface)]
        public void StatusUpdate(object sender, EventArgs<string> e)
        {
            try
            {
                View.StatusMessage = e.Data;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51001);
            }
        }

        [EventSubscription("StyleChanged", ThreadOption.UserInterface)]
        public void StyleChanged(object sender, EventArgs<TreeControlStyles> e)
        {
            try
            {
                View.TreeStyle = e.Data;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51002);
            }
        }

        /// <summary>
        /// A file snippet is read-only when its file is; a fresh selection is not being edited.
        /// </summary>
        [EventSubscription("SnippetSelected", ThreadOption.UserInterface)]
        public void SnippetSelected(object sender, EventArgs<Snippet> e)
        {
            try
            {
                IFileSnippetService fileService = base.WorkItem.Services.Get<IFileSnippetService>();
                View.ReadOnly = fileService.IsReadOnly(e.Data);
                View.Edit = false;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51003);
            }
        }

        /// <summary>
        /// Clipboard and Snipplr snippets are always read-only.
        /// </summary>
        [EventSubscription("ClipboardSnippetSelected", ThreadOption.UserInterface)]
        [EventSubscription("SnipplrSnippetSelected", ThreadOption.UserInterface)]
        public void OtherSnippetSelected(object sender, EventArgs<Snippet> e)
        {
            try
            {
                View.ReadOnly = true;
                View.Edit = false;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51004);
            }
        }

        [EventSubscription("SnippetEdited", ThreadOption.UserInterface)]
        public void SnippetEdited(object sender, System.EventArgs e)
        {
            try
            {
                View.Edit = true;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51005);
            }
        }

        /// <summary>
        /// Showing a folder ends the snippet panels, except while an existing snippet is being
        /// edited: the controller keeps that edit on screen, and so do the panels.
        /// </summary>
        [EventSubscription("FolderSelected", ThreadOption.UserInterface)]
        public void FolderSelected(object sender, EventArgs<Folder> e)
        {
            try
            {
                if (base.WorkItem.Commands["CancelEdit"].Status != CommandStatus.Enabled)
                    _ClearPanels();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51006);
            }
        }

        /// <summary>
        /// Home and New Snippet deselect everything: nothing shown is read-only or edited.
        /// </summary>
        [EventSubscription("DeselectAll", ThreadOption.UserInterface)]
        public void DeselectAll(object sender, System.EventArgs e)
        {
            try
            {
                _ClearPanels();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 51007);
            }
        }

        #endregion

        private void _ClearPanels()
        {
            View.ReadOnly = false;
            View.Edit = false;
        }
    }
}
