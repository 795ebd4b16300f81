/*
 * Constant topic strings for the CompositeUI event broker, used in publication and subscription
 * attributes; a publisher and a subscriber meet only when their strings are equal, case included.
 * SnippetDetailsPresenter writes its topics as string literals, not through these constants, so
 * changing a value here splits a topic in two with no compile error.
 */
namespace LanraFen.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Event broker topics; each value is the literal the other parts use for the same topic.
    /// </summary>
    public class EventTopicNames
    {
        public const string AddClipboardFolder = "AddClipboardFolder";
        public const string AddFoldersToTree = "AddFoldersToTree";
        public const string AddSnippetCollection = "AddSnippetCollection";
        public const string AdvancedSettingsChanged = "AdvancedSettingsChanged";
        public const string ApplicationClosing = "ApplicationClosing";
        public const string ClearClipboardHistory = "ClearClipboardHistory";
        /// <summary>
        /// SnippetDetailsPresenter.OtherSnippetChanged handles this together with
        /// SnipplrSnippetSelected.
        /// </summary>
        public const string ClipboardSnippetSelected = "ClipboardSnippetSelected";
        public const string DeleteFolder = "DeleteFolder";
        public const string DeselectAll = "DeselectAll";
        public const string DetailShellActivated = "DetailShellActivated";
        public const string DockChanged = "DockChanged";
        public const string FolderSelected = "FolderSelected";
        public const string LockToolbarChanged = "LockToolbarChanged";
        public const string MoveSnippetDown = "MoveSnippetDown";
        public const string MoveSnippetUp = "MoveSnippetUp";
        public const string NumDisplaysChanged = "NumDisplaysChanged";
        public const string RefreshFolder = "RefreshFolder";
        public const string RemoveClipboardFolder = "RemoveClipboardFolder";
        public const string ScreenChanged = "ScreenChanged";
        public const string SnippetCreated = "SnippetCreated";
        /// <summary>
        /// The presenter's SnippetEditing event raises this only for user edits, not while the
        /// presenter fills the view.
        /// </summary>
        public const string SnippetEdited = "SnippetEdited";
        /// <summary>
        /// The subscriber also reads the file's read-only state and its configured hotkey.
        /// </summary>
        public const string SnippetSelected = "SnippetSelected";
        public const string SnipplrReady = "SnipplrReady";
        public const string SnipplrSnippetSelected = "SnipplrSnippetSelected";
        public const string StyleChanged = "StyleChanged";
        public const string TextDragDropped = "TextDragDropped";
        public const string TextSizeChanged = "TextSizeChanged";
    }
}
