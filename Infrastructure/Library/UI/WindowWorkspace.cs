using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Forms;

namespace LanraFen.Infrastructure.Library.UI
{
    /// <summary>
    /// The CAB window workspace, with each smart part in a DotNetMagicForm: the views it holds
    /// style their window through ParentForm.
    /// </summary>
    public class WindowWorkspace : Microsoft.Practices.CompositeUI.WinForms.WindowWorkspace
    {
        protected override Form CreateForm(Control smartPart)
        {
            return new DotNetMagicForm();
        }
    }
}
