/*
 * Empty subclasses that bring the infrastructure CommandNames and WorkspaceNames constants into
 * this namespace.
 */
namespace LanraFen.Services.Interface.Constants
{
    public class CommandNames : LanraFen.Infrastructure.Interface.Constants.CommandNames
    {

    }
    public class WorkspaceNames : LanraFen.Infrastructure.Interface.Constants.WorkspaceNames
    {

    }
}
