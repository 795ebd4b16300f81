/*
 * Empty subclass bringing infrastructure UIExtensionSiteNames into this namespace.
 */
namespace LanraFen.Services.Interface.Constants
{
    public class UIExtensionSiteNames : LanraFen.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
