/*
 * Maps each style of the settings enum onto the DotNetMagic tree control's look. Both enums are
 * named TreeControlStyles, so the two aliases keep them apart. Translate holds no state.
 */
using Styles = LanraFen.Services.Interface.TreeControlStyles;
using TreeStyles = Crownwood.DotNetMagic.Controls.TreeControlStyles;

namespace LanraFen.Infrastructure.Interface.Services
{
    /// <summary>
    /// Picks the tree look for each style of the settings: the light and dark Office and media
    /// player styles get the matching group bands, the explorer-like ones the explorer look, the
    /// IDE and docking ones the plain look.
    /// </summary>
    public static class TreeControlStylesTranslator
    {
        #region Methods
        /// <summary>
        /// Several setting styles share one tree look, so the mapping cannot be reversed. For
        /// example, Translate(Styles.Blue) returns GroupOfficeLight, as Office2007Blue does.
        /// </summary>
        public static TreeStyles Translate(Styles style)
        {
            switch (style)
            {
                case Styles.Navigator:
                case Styles.SnipIt:
                case Styles.Dashboard:
                    return TreeStyles.Navigator;

                // These get plain Group bands, with no Office or media player colouring.
                case Styles.IDEServer:
                case Styles.WhiteReport:
                case Styles.GreyReport:
                    return TreeStyles.Group;

                case Styles.ExplorerDark:
                case Styles.ExplorerLight:
                case Styles.WhidbeyDark:
                case Styles.WhidbeyLight:
                    return TreeStyles.Explorer;

                case Styles.Office2003_Light:
                case Styles.Office2007_Blue_Light:
                case Styles.Office2007_Silver_Light:
                case Styles.Office2007_Black_Light:
                case Styles.Office2003:
                case Styles.Office2007:
                case Styles.Office2007Blue:
                case Styles.Office2007Silver:
                case Styles.Blue:
                case Styles.VS2010Light:
                    return TreeStyles.GroupOfficeLight;

                case Styles.Office2003_Dark:
                case Styles.Office2007_Blue_Dark:
                case Styles.Office2007_Silver_Dark:
                case Styles.Office2007_Black_Dark:
                case Styles.Office2007Black:
                case Styles.VS2005Black:
                case Styles.BlueServer:
                // VS2010Light above goes to the light Office bands and VS2010Dark here to the dark
                // ones.
                case Styles.VS2010Dark:
                    return TreeStyles.GroupOfficeDark;

                case Styles.MediaPlayerBlue_Light:
                case Styles.MediaPlayerOrange_Light:
                case Styles.MediaPlayerPurple_Light:
                case Styles.Green:
                case Styles.Desert:
                case Styles.Autumn:
                    return TreeStyles.GroupMediaLight;

                case Styles.MediaPlayerBlue_Dark:
                case Styles.MediaPlayerOrange_Dark:
                case Styles.MediaPlayerPurple_Dark:
                // GreenServer gets the dark media bands, while Green gets the light ones.
                case Styles.GreenServer:
                    return TreeStyles.GroupMediaDark;

                // IDE, WindowsXP, White, the VS and Office docking styles, KtwoB, OtherOptions
                // and Schema.
                default:
                    // Every value without a case lands here, including an integer cast to the enum
                    // that names no member. The method never throws, and a style added to the
                    // settings enum gets the plain look until it is listed.
                    return TreeStyles.Standard;
            }
        }
        #endregion
    }
}
