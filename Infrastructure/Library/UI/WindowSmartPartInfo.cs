namespace LanraFen.Infrastructure.Library.UI
{
    /// <summary>
    /// Window settings (Title, Description, Icon, Location) for WindowWorkspace.
    /// </summary>
    public class WindowSmartPartInfo : Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo
    {
    }
}
