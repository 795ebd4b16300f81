using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.Services.File.Interface.Constants
{
    /// <summary>
    /// Adds no names yet; inherited workspace names stay reachable through this type. The base
    /// needs its namespace path because the bare name means this class.
    /// </summary>
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
