/*
 * Derives a DetailUI class from the Infrastructure workspace names, adding no members.
 */
using System.ComponentModel.Composition;
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.DetailUI.Interface.Constants
{
    public class WorkspaceNames : LanraFen.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
