using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LanraFen.Infrastructure.Library.UI
{
    /// <summary>
    /// A TabbedGroups that is a workspace: each smart part shown in it gets its own tab page,
    /// titled from its SmartPartInfo. Showing a part again selects its page.
    /// </summary>
    public class TabbedGroupsWorkspace : TabbedGroups, IWorkspace
    {
        #region IWorkspace Members

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        /// <summary>
        /// Adds a page for the part (Title as its text, or the control's name without an info); the
        /// first page added is the one shown. A part already on a page has its page selected.
        /// </summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control part = (Control)smartPart;

            foreach (TabPage existing in ActiveLeaf.TabPages)
            {
                if (existing.Control == part)
                {
                    existing.Selected = true;
                    return;
                }
            }

            string title = smartPartInfo != null ? smartPartInfo.Title : part.Name;
            TabPage page = ActiveLeaf.TabPages.Add(new TabPage(title, part));
            part.Visible = true;
            // The first page is the one shown.
            if (ActiveLeaf.TabPages.Count == 1)
                page.Selected = true;
        }

        #endregion
    }
}
