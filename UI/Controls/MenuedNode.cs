using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Tree node with its own context menu; the shell shows it when the node is right-clicked.
    /// </summary>
    public class MenuedNode : DragableNode
    {
        #region Fields
        private ContextMenuStrip _ContextMenuStrip;
        #endregion

        #region Properties
        /// <summary>
        /// The node's menu; null shows none.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
            set { _ContextMenuStrip = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gives every child MenuedNode the same menu.
        /// </summary>
        public void SetContextMenuForChildren(ContextMenuStrip menu)
        {
            foreach (Node node in Nodes)
            {
                MenuedNode child = node as MenuedNode;
                if (child != null)
                {
                    child.ContextMenuStrip = menu;
                }
            }
        }
        #endregion
    }
}
