namespace LanraFen.Services.File.Interface.Constants
{
    /// <summary>
    /// Adds no sites yet; inherited site names stay reachable through this type. The base needs its
    /// namespace path because the bare name means this class.
    /// </summary>
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
