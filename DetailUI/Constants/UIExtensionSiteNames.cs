/*
 * Re-exposes the interface assembly's extension site name constants in this namespace, adding
 * none.
 */
namespace LanraFen.DetailUI.Constants
{
    public class UIExtensionSiteNames : LanraFen.DetailUI.Interface.Constants.UIExtensionSiteNames 
	{
    }
}
