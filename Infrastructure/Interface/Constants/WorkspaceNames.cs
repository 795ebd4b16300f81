namespace LanraFen.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Base of the workspace name classes of every part; the workspaces are named where they are
    /// added.
    /// </summary>
    public class WorkspaceNames
    {
    }
}
