/*
 * Presenter for the snippet content view. When the view becomes ready, and again after
 * AdvancedSettingsChanged, it loads the categories and the tab settings (spaces or tabs, spaces
 * per tab) from configuration. Snippet-selection events put the chosen snippet into the view and
 * set whether it can be edited. The view reports its edits through DetailsChanged, which publishes
 * "SnippetEdited". _settingValues is raised while the presenter itself refreshes the view, so that
 * programmatic refreshes are not published as user edits.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    public class SnippetContentPresenter : Presenter<ISnippetContent>
    {


        /// <summary>
        /// Subscribers bind to the topic name "SnippetEdited", not to the event's field name.
        /// </summary>
        [EventPublication("SnippetEdited")]
        public event EventHandler SnippetEditing;

        public override void OnViewReady()
        {
            ICategoryUtil cu = base.WorkItem.Services.Get<ICategoryUtil>();
            base.View.Categories = cu.GetCategories();
            IConfigurationService cs = base.WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig config = cs.GetConfiguration();
            View.UseSpaces = config.UseSpaces;
            View.NumSpaces = config.NumSpacesPerTab;
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Raised only around View.ViewChanged in the two selection handlers.
        /// </summary>
        private bool _settingValues = false;
        public bool SettingValues
        {
            get { return _settingValues; }
            set { _settingValues = value; }
        }


        #region Event handlers

        /// <summary>
        /// Clipboard and Snipplr snippets always leave the view disabled, unlike
        /// SelectedSnippetChanged, which asks the file service.
        /// </summary>
        [EventSubscription("ClipboardSnippetSelected", ThreadOption.UserInterface)]
        [EventSubscription("SnipplrSnippetSelected", ThreadOption.UserInterface)]
        public void OtherSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                View.Enabled = false;
                View.SelectedSnippet = e.Data;
                _settingValues = true;
                View.ViewChanged();
                _settingValues = false;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 55013);
            }
        }

        [EventSubscription("AdvancedSettingsChanged", ThreadOption.UserInterface)]
        public void AdvancedSettingsChanged(object sender, EventArgs e)
        {
            ICategoryUtil cu = base.WorkItem.Services.Get<ICategoryUtil>();
            base.View.Categories = cu.GetCategories();
            // Unlike OnViewReady, the view is already built here, so the categories and the syntax
            // box are reapplied explicitly.
            View.SetupCategories();
            IConfigurationService cs = base.WorkItem.Services.Get<IConfigurationService>();
            SnipItConfig config = cs.GetConfiguration();
            View.UseSpaces = config.UseSpaces;
            View.NumSpaces = config.NumSpacesPerTab;
            View.ConfigureSyntaxBox();
        }

        [EventSubscription("SnippetSelected", ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                IFileSnippetService fileService = base.WorkItem.Services.Get<IFileSnippetService>();
                View.SelectedSnippet = e.Data;
                // Editing is enabled only when the file service reports the snippet as not
                // read-only.
                View.Enabled = !fileService.IsReadOnly(View.SelectedSnippet);
                _settingValues = true;
                View.ViewChanged();
                _settingValues = false;
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 55012);
            }
        }
        #endregion

        /// <summary>
        /// Example: a user typing publishes SnippetEdited, while a selection handler refreshing the
        /// view with the flag set publishes nothing.
        /// </summary>
        public void DetailsChanged()
        {
            if (!_settingValues)
            {
                if (SnippetEditing != null)
                    SnippetEditing(this, new EventArgs());
            }
        }

        #region Public Functions

        /// <summary>
        /// A name with no matching category falls back to the default category instead of null.
        /// </summary>
        public Category GetCategory(string category)
        {
            ICategoryUtil utils = base.WorkItem.Services.Get<ICategoryUtil>();
            return utils.GetCategory(category) ?? utils.GetDefaultCategory();
        }

        
        #endregion


        internal void SaveSnippet()
        {
            // The work item's "SaveSnippet" command does the saving; this presenter holds no save
            // logic.
            base.WorkItem.Commands["SaveSnippet"].Execute();
        }

        internal string GetDefaultCategory()
        {
            ICategoryUtil utils = base.WorkItem.Services.Get<ICategoryUtil>();
            // Returns only the default category's PublicName, not the Category itself.
            return utils.GetDefaultCategory().PublicName;
        }
    }
}
