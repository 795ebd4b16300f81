using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using LanraFen.Infrastructure.Interface;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// Presenter for the snippet details: fills them from the selected snippet and its hotkey, and
    /// suppresses edit notifications while it fills the view itself.
    /// </summary>
    public class SnippetDetailsPresenter : Presenter<ISnippetDetails>
    {
        /// <summary>
        /// Broker topic "SnippetEdited": it enables Save in the module controller.
        /// </summary>
        [EventPublication("SnippetEdited")]
        public event EventHandler SnippetEditing;

        /// <summary>
        /// True while the presenter writes into the view, so change events raised by that filling
        /// are not reported as user edits.
        /// </summary>
        private bool _settingValues = false;

        #region Event handlers

        /// <summary>
        /// Shows a file snippet: editable unless its file is read-only, with the hotkey stored for it
        /// in the configuration.
        /// </summary>
        [EventSubscription("SnippetSelected", ThreadOption.UserInterface)]
        public void SelectedSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                IFileSnippetService fileService = base.WorkItem.Services.Get<IFileSnippetService>();
                IConfigurationService configService = base.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = configService.GetConfiguration();

                _settingValues = true;
                View.SelectedSnippet = e.Data;
                View.Enabled = !fileService.IsReadOnly(e.Data);
                View.HotKeySetting = config.HotKeys.HotKeyForSnippet(e.Data);
                View.ViewChanged();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 56010);
            }
            finally
            {
                _settingValues = false;
            }
        }

        /// <summary>
        /// Clipboard and Snipplr snippets are shown read-only and have no hotkey here.
        /// </summary>
        [EventSubscription("ClipboardSnippetSelected", ThreadOption.UserInterface)]
        [EventSubscription("SnipplrSnippetSelected", ThreadOption.UserInterface)]
        public void OtherSnippetChanged(object sender, EventArgs<Snippet> e)
        {
            try
            {
                _settingValues = true;
                View.Enabled = false;
                View.SelectedSnippet = e.Data;
                View.HotKeySetting = null;
                View.ViewChanged();
            }
            catch (Exception ex)
            {
                base.HandleException(ex, 56011);
            }
            finally
            {
                _settingValues = false;
            }
        }

        #endregion

        /// <summary>
        /// Called by the view on any change; raises the edit event only for changes the user made.
        /// </summary>
        public void DetailsChanged()
        {
            if (!_settingValues)
            {
                if (SnippetEditing != null)
                    SnippetEditing(this, new EventArgs());
            }
        }
    }
}
