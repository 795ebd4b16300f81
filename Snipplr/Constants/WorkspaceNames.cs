/*
 * Snipplr's workspace-name type, inheriting every name unchanged from its base class.
 */
namespace LanraFen.Snipplr.Constants
{
    public class WorkspaceNames : Interface.Constants.WorkspaceNames
    {
        public WorkspaceNames() : base()
        {
        }
    }
}
