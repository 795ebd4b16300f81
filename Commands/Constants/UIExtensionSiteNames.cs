/*
 * Derives UIExtensionSiteNames from its interface counterpart, adding no members of its own.
 */
namespace LanraFen.Commands.Constants
{
    public class UIExtensionSiteNames : LanraFen.Commands.Interface.Constants.UIExtensionSiteNames
    {
        public UIExtensionSiteNames()
            : base()
        {
        }

    }
}
