/*
 * Exposes the shared interface UI extension site names under the Snipplr namespace, adding none.
 */
namespace LanraFen.Snipplr.Constants
{
    public class UIExtensionSiteNames : LanraFen.Snipplr.Interface.Constants.UIExtensionSiteNames
    {

    }
}
