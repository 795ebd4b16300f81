/*
 * Five empty classes each inherit the same-named class from the infrastructure constants
 * namespace, so code here can reach the inherited static members through this module's own
 * namespace.
 */
namespace LanraFen.Services.File.Interface.Constants
{
    public class CommandNames : LanraFen.Infrastructure.Interface.Constants.CommandNames
    {
    }

    public class WorkspaceNames : LanraFen.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }

    public class EventTopicNames : LanraFen.Infrastructure.Interface.Constants.EventTopicNames
    {
    }

    public class UIExtensionSiteNames : LanraFen.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }

    public class Constants : LanraFen.Infrastructure.Interface.Constants.Constants
    {
    }
}
