using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;
using Crownwood.DotNetMagic.Controls;
using LanraFen.Core;

namespace LanraFen.UI.Controls
{
    public class AppBarContextMenuStripAdapterFactory : IUIElementAdapterFactory
    {
        #region IUIElementAdapterFactory Members

        /// <summary>
        /// Throws LanraFenException for anything but an AppBarContextMenuStrip, so callers should
        /// check Supports first. Each call makes a new adapter.
        /// </summary>
        public IUIElementAdapter GetAdapter(object uiElement)
        {
            if (uiElement is AppBarContextMenuStrip)
            {
                AppBarContextMenuStrip toolstrip = uiElement as AppBarContextMenuStrip;
                return new AppBarContextMenuStripAdapter(toolstrip);
            }

            throw new LanraFenException("Adapter doesn't support uiElement");
        }

        public bool Supports(object uiElement)
        {
            return (uiElement is AppBarContextMenuStrip);
        }

        #endregion
    }
}
