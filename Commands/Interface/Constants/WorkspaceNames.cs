namespace LanraFen.Commands.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for <see cref="IWorkspace"/>s raised
    /// by the <c>Commands</c> module
    /// </summary>
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
