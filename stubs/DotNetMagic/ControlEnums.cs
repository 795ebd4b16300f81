// Stand-in for Crownwood.DotNetMagic (Controls enums): written from LanraFen's calls.
namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// Look of a TreeControl. The Navigator and Group styles draw top-level nodes as group bands.
    /// </summary>
    public enum TreeControlStyles
    {
        Standard,
        Explorer,
        Navigator,
        Group,
        GroupOfficeLight,
        GroupOfficeDark,
        GroupMediaLight,
        GroupMediaDark
    }

    /// <summary>
    /// What clicking a group does to its expanded state.
    /// </summary>
    public enum ClickExpandAction
    {
        None,
        Toggle
    }

    /// <summary>
    /// How many nodes a TreeControl lets the user select.
    /// </summary>
    public enum SelectMode
    {
        Single
    }

    /// <summary>
    /// Direction of a title bar's gradient.
    /// </summary>
    public enum GradientDirection
    {
        TopToBottom
    }
}
