namespace LanraFen.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Base of the UI extension site name classes of every part; the sites are named where they are
    /// registered.
    /// </summary>
    public class UIExtensionSiteNames
    {
    }
}
