using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker; 
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;
using LanraFen.DetailUI.Constants;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// Presenter for the detail pane. It follows selection, new, save and paste commands, and
    /// publishes status and edit notifications to the rest of the application.
    /// </summary>
    public class DetailWorkspacePresenter
        :
            Presenter<IDetailWorkspace>
    {
        private WorkItem workItem;

        [InjectionConstructor]
        public DetailWorkspacePresenter(WorkItem workItem)
        {
            this.workItem = workItem;
            // NewSnippetHandler is wired by its command handler attributes alone, so it runs once
            // a command. A paste starts with NewSnippet, so for new and paste alike
            // ConfirmedNewSnippet clears the selection and shows an empty description box, and
            // only once the unsaved-changes prompt is passed.
        }

        public override void OnViewReady()
        {
            IConfigurationService configService = workItem.Services.Get<IConfigurationService>();
            SnipItConfig config = configService.GetConfiguration();
            View.TreeStyle = config.Style;
            base.OnViewReady();
        }

        /// <summary>
        /// Runs on the UI thread because setting TreeStyle restyles the tab control.
        /// </summary>
        [EventSubscription("StyleChanged", Thread = ThreadOption.UserInterface)]
        public void StyleChangedHandler(object sender, EventArgs<TreeControlStyles> e)
        {
            try
            {
                View.TreeStyle = e.Data;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 52003);
            }
        }
        
        /// <summary>
        /// Notify presenter when view is closing
        /// </summary>
        public override void OnCloseView()
        {
            base.CloseView();
        }
        
        [EventPublication("StatusUpdate", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> UpdateStatus;

        /// <summary>
        /// Uses the service lookup that does not insist on the service. The result is not
        /// null-checked, so a missing service throws on the next line.
        /// </summary>
        private void updateStatus()
        {
            IFileSnippetService fileSnipService = workItem.Services.Get<IFileSnippetService>(false);
            String updatedStatus = fileSnipService.GetFilePath(View.SelectedSnippet);
            if(UpdateStatus != null)
            {
                UpdateStatus(this, new EventArgs<string>(updatedStatus));
            }
        }

        [EventSubscription("ApplicationClosing", Thread = ThreadOption.UserInterface)]
        public void ApplicationClosing(object sender, System.EventArgs e)
        {
            try
            {
                View.SaveTabLayout();
            }
            catch (Exception ex)
            {
                HandleException(ex, 52004);
            }
        }

        [EventSubscription("LoadTabs", Thread = ThreadOption.UserInterface)]
        public void TabsLoaded(object sender, System.EventArgs e)
        {
            try
            {
                View.LoadTabLayout();
            }
            catch (Exception ex)
            {
                HandleException(ex, 52005);
            }
        }

        [EventSubscription("ClipboardSnippetSelected", Thread = ThreadOption.UserInterface)]
        public void ClipboardSnippetSelected(object sender, EventArgs<Snippet> e)
        {
            try
            {
                // Snippets from the clipboard or Snipplr are shown read-only: _HandleOtherSnippet
                // hides the edit link.
                _HandleOtherSnippet(e.Data);

                if (UpdateStatus != null)
                {
                    UpdateStatus(this, new EventArgs<string>("Clipboard Snippet"));
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, 52009);
            }
        }

        [EventSubscription("SnipplrSnippetSelected", Thread = ThreadOption.UserInterface)]
        public void SnipplrSnippetSelected(object sender, EventArgs<Snippet> e)
        {
            try
            {
                _HandleOtherSnippet(e.Data);
                if (UpdateStatus != null)
                {
                    // The status bar shows the snippet's reference URL rather than a file path,
                    // since these snippets have no local file.
                    UpdateStatus(this, new EventArgs<string>(e.Data.ReferenceUrl));
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, 52009);
            }
        }

        /// <summary>
        /// isChanging is set so that text changes made while showing the snippet do not raise
        /// SnippetEdited.
        /// </summary>
        private void _HandleOtherSnippet(Snippet snippet)
        {
            isChanging = true;
            View.SelectedSnippet = snippet;
            View.DisplayExisting();
            View.Enabled = false;
            isChanging = false;
        }
        //This event comes from both the tree control and the snippet repository
        [EventSubscription("SnippetSelected", Thread = ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                // Guards against EnableSave firing SnippetEdited while DisplayExisting writes the
                // description text. If DisplayExisting throws, the flag stays true until the next
                // selection.
                isChanging = true;

                IFileSnippetService fileSnipService = workItem.Services.Get<IFileSnippetService>();

                View.SelectedSnippet = e.Data;
                // Read-only snippets keep the edit link hidden, so the description cannot be
                // changed.
                View.Enabled = !fileSnipService.IsReadOnly(View.SelectedSnippet);
                View.DisplayExisting();

                isChanging = false;

                // Runs after isChanging is cleared and the view is updated, so the status reflects
                // the new selection.
                updateStatus();
            }
            catch (Exception ex)
            {
                HandleException(ex, 52006);
            }
        }

        [CommandHandler("ConfirmedNewSnippet")]
        [CommandHandler("PasteSnippet")]
        public void NewSnippetHandler(object sender, EventArgs e)
        {
            try
            {
                View.SelectedSnippet = null;
                View.DisplayNew();
            }
            catch (Exception ex)
            {
                HandleException(ex, 52007);
            }
        }

        [CommandHandler("SaveSnippet")]
        public void SaveSnippetHandler(object sender, EventArgs e)
        {
            try
            {
                // The description is added to the recent list before DisplayExisting, because with
                // no selection DisplayExisting copies the text box into the label. isChanging keeps
                // the rewritten description from raising SnippetEdited.
                isChanging = true;
                View.AddRecent();
                View.DisplayExisting();
                isChanging = false;
            }
            catch (Exception ex)
            {
                HandleException(ex, 52008);
            }
        }

        [EventPublication("SnippetEdited", PublicationScope.Global)]
        public event EventHandler SnippetEditing;

        private bool isChanging = false;

        //Called from the view to notify the presenter that the user may have
        //changed the snippet - this will in turn fire a SnippetEdited event
        //to any interested subscribers
        internal void EnableSave()
        {
            // Edits made by the program during selection are not reported, only edits the user
            // types.
            if(!isChanging && SnippetEditing != null )
            {
                SnippetEditing(this, new EventArgs());
            }
        }

        //Called from the view to notify the presenter that the user wants to save
        //the snippet - this will in turn fire a SaveSnippet command that is
        //subscribed to by the Snippet Repository
        internal void SaveSnippet()
        { 
            // Executes the SaveSnippet command on this work item, which also reaches
            // SaveSnippetHandler above.
            workItem.Commands["SaveSnippet"].Execute();
        }

    }
}
