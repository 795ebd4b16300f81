namespace LanraFen.Snipplr.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for UI extension sites
    /// by the <c>Snipplr</c> module
    /// </summary>
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
