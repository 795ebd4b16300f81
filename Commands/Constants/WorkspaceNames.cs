/*
 * Derives WorkspaceNames from its interface counterpart through a parameterless constructor,
 * adding no members.
 */
using LanraFen.Commands.Interface.Constants;

namespace LanraFen.Commands.Constants
{
    public class WorkspaceNames : LanraFen.Commands.Interface.Constants.WorkspaceNames
    {
        public WorkspaceNames()
            : base()
        {
        }
    }
}
