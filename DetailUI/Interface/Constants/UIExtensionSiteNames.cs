/*
 * Derives a DetailUI class from Infrastructure extension-site names, adding no members.
 */
using LanraFen.Infrastructure.Interface.Constants;

namespace LanraFen.DetailUI.Interface.Constants
{
    public class UIExtensionSiteNames :LanraFen.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
