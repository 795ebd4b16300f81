namespace LanraFen.Snipplr.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for workspaces
    /// by the <c>Snipplr</c> module
    /// </summary>
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
