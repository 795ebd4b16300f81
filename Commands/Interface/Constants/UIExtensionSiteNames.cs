namespace LanraFen.Commands.Interface.Constants
{
    /// <summary>
    /// Class which defines the names being used for <see cref="SiteNames"/>s raised
    /// by the <c>Commands</c> module
    /// </summary>
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
