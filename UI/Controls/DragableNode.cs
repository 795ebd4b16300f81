using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Tree node that tells the tree which drop effect a drag over it gets.
    /// </summary>
    public class DragableNode : Node
    {
        #region Fields
        private DragDropEffects _DragOverEffect = DragDropEffects.None;
        #endregion

        #region Properties
        /// <summary>
        /// The effect given to a drag over this node; None (the default) refuses drops.
        /// </summary>
        public DragDropEffects DragOverEffect
        {
            get { return _DragOverEffect; }
            set { _DragOverEffect = value; }
        }
        #endregion
    }
}
