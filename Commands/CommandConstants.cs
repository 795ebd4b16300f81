/*
 * Defines the command names as string constants whose values equal their identifiers, grouped by
 * the menu they belong to. CommandConstants derives from CommandNames, so callers can reach the
 * inherited names through this one class as well.
 */
namespace LanraFen.Commands
{
    /// <summary>
    /// Names of the commands the Commands module invokes or handles. Each value is the literal
    /// that the other parts use for the same command (Shell, DetailUI, Snipplr).
    /// </summary>
    public class CommandConstants : LanraFen.Commands.Constants.CommandNames
    {
        #region Snippet commands
        /// <summary>
        /// These are const, so each value is copied into every assembly that uses it at compile
        /// time. Changing one means rebuilding those assemblies too, and the text must stay
        /// identical to the literal the other parts use.
        /// </summary>
        public const string SnippetEdit = "SnippetEdit";
        public const string SnippetCopyToClipboard = "SnippetCopyToClipboard";
        public const string SnippetCopyWithoutFormatting = "SnippetCopyWithoutFormatting";
        public const string SnippetGoToReferenceUrl = "SnippetGoToReferenceUrl";
        public const string SnippetMoveUp = "SnippetMoveUp";
        public const string SnippetMoveDown = "SnippetMoveDown";
        public const string SnippetRename = "SnippetRename";
        public const string DeleteSnippet = "DeleteSnippet";
        public const string SnippetProperties = "SnippetProperties";
        #endregion

        #region Folder commands
        public const string NewSnippet = "NewSnippet";
        public const string PasteSnippet = "PasteSnippet";
        public const string NewSubFolder = "NewSubFolder";
        public const string FolderMoveUp = "FolderMoveUp";
        public const string FolderMoveDown = "FolderMoveDown";
        public const string FolderRename = "FolderRename";
        public const string FolderDelete = "FolderDelete";
        public const string FolderRefresh = "FolderRefresh";
        public const string FolderQueue = "FolderQueue";
        public const string FolderProperties = "FolderProperties";
        public const string FolderImport = "FolderImport";
        public const string FolderExport = "FolderExport";
        public const string FolderTextExport = "FolderTextExport";
        public const string FolderTemplateExport = "FolderTemplateExport";
        #endregion

        #region Other parts' commands
        /// <summary>
        /// Its value must match the name under which the other part handles the command.
        /// </summary>
        public const string GoHome = "GoHome";
        #endregion
    }
}
