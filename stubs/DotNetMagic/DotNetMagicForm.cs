// Stand-in for Crownwood.DotNetMagic.Forms.DotNetMagicForm: written from LanraFen's calls.
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Forms
{
    /// <summary>
    /// A Form with a visual style. Its colours are set by its users (BackColor, ForeColor).
    /// </summary>
    public class DotNetMagicForm : Form
    {
        private VisualStyle _Style = VisualStyle.Plain;

        /// <summary>
        /// The form's visual style.
        /// </summary>
        public VisualStyle Style
        {
            get { return _Style; }
            set
            {
                _Style = value;
                Invalidate();
            }
        }
    }
}
