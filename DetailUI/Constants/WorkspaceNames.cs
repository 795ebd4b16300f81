/*
 * Extends the inherited workspace name constants with four more, each a string key that names a
 * workspace.
 */
namespace LanraFen.DetailUI.Constants
{
    public class WorkspaceNames : LanraFen.DetailUI.Interface.Constants.WorkspaceNames 
	{
        public const string TabWorkSpace = "TabWorkspace";
        public const string MainWindowWorkspace = "MainWindowWorkspace";
		public const string DetailTop = "DetailTop";
		public const string FolderTop = "FolderTop";
    }
}
