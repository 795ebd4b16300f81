// Stand-in for Crownwood.DotNetMagic (Common.VisualStyle): written from LanraFen's calls.
using System.Drawing;

namespace Crownwood.DotNetMagic.Common
{
    /// <summary>
    /// Colour scheme of a control or form.
    /// </summary>
    public enum VisualStyle
    {
        Plain,
        IDE,
        IDE2005,
        Office2000,
        Office2003,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        MediaPlayerBlue,
        MediaPlayerOrange,
        MediaPlayerPurple,
        Schema
    }

    /// <summary>
    /// The colours the stand-in controls paint a VisualStyle with.
    /// </summary>
    internal static class VisualStyleColors
    {
        /// <summary>
        /// A light and a dark shade for gradients and the text colour drawn on them.
        /// </summary>
        public static void Get(VisualStyle style, out Color light, out Color dark, out Color text)
        {
            text = Color.Black;
            switch (style)
            {
                case VisualStyle.IDE:
                    light = SystemColors.Control; dark = SystemColors.ControlDark; break;
                case VisualStyle.IDE2005:
                    light = Color.FromArgb(245, 244, 242); dark = Color.FromArgb(212, 208, 200); break;
                case VisualStyle.Office2000:
                    light = SystemColors.Control; dark = SystemColors.Control; break;
                case VisualStyle.Office2003:
                    light = Color.FromArgb(221, 236, 254); dark = Color.FromArgb(129, 169, 226); break;
                case VisualStyle.Office2007Blue:
                    light = Color.FromArgb(227, 239, 255); dark = Color.FromArgb(175, 210, 255); text = Color.FromArgb(21, 66, 139); break;
                case VisualStyle.Office2007Silver:
                    light = Color.FromArgb(243, 244, 250); dark = Color.FromArgb(200, 204, 216); break;
                case VisualStyle.Office2007Black:
                    light = Color.FromArgb(131, 131, 131); dark = Color.FromArgb(55, 55, 55); text = Color.White; break;
                case VisualStyle.MediaPlayerBlue:
                    light = Color.FromArgb(88, 132, 194); dark = Color.FromArgb(25, 52, 103); text = Color.White; break;
                case VisualStyle.MediaPlayerOrange:
                    light = Color.FromArgb(250, 190, 110); dark = Color.FromArgb(210, 110, 20); text = Color.White; break;
                case VisualStyle.MediaPlayerPurple:
                    light = Color.FromArgb(170, 140, 210); dark = Color.FromArgb(90, 50, 140); text = Color.White; break;
                case VisualStyle.Schema:
                    light = Color.FromArgb(235, 235, 235); dark = Color.FromArgb(160, 160, 160); break;
                default:
                    light = SystemColors.Control; dark = SystemColors.ControlDark; text = SystemColors.ControlText; break;
            }
        }
    }
}
