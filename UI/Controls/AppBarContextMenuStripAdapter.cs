using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.UIElements;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using LanraFen.Core;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Adapter class that allows to add Toolbar items into a CAB ToolStrip
    /// </summary>
    public class AppBarContextMenuStripAdapter : UIElementAdapter<ToolStripItem>
    {
        /// <summary>
        /// The adapter works on the menu it was built with; items go straight into its Items.
        /// </summary>
        private AppBarContextMenuStrip _Menu;

        /// <summary>
        /// Constructor. Sets initial values.
        /// </summary>
        public AppBarContextMenuStripAdapter(AppBarContextMenuStrip menu)
        {
            _Menu = menu;
        }

      
        /// <summary>
        /// Adds and uiElement to the ToolStrip.
        /// </summary>
        /// <param name="uiElement">Object added to ToolStrip.</param>
        /// <returns>The object added to ToolStrip.</returns>  
        protected override ToolStripItem Add(ToolStripItem uiElement)
        {
            // Items are appended, so they appear in the order they are added.
            _Menu.Items.Add(uiElement);
            return uiElement;
        }

        protected override void Remove(ToolStripItem uiElement)
        {
 	        // The item is only taken off the menu; it is not disposed here.
 	        _Menu.Items.Remove(uiElement);
        }
    }
}
