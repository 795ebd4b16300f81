// Stand-in for the Composite UI Application Block's Windows Forms workspaces: written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A control that shows smart parts (controls) docked to fill it, the last one shown on top.
    /// </summary>
    public class DeckWorkspace : Control, IWorkspace
    {
        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control part = (Control)smartPart;
            if (part.Parent != this)
            {
                part.Dock = DockStyle.Fill;
                Controls.Add(part);
            }
            part.Visible = true;
            part.BringToFront();
        }
    }

    /// <summary>
    /// Window settings for WindowWorkspace.
    /// </summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        private Icon _Icon;
        private Point _Location;

        public Icon Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        public Point Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
    }

    /// <summary>
    /// Shows each smart part (a control) in its own top-level window, created on the first Show.
    /// Closing the window by the user hides it; the part stays in it, so a later Show (or the
    /// part's ParentForm) brings it back.
    /// </summary>
    public class WindowWorkspace : IWorkspace
    {
        private Dictionary<Control, Form> _Windows = new Dictionary<Control, Form>();

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        /// <summary>
        /// Puts the part in its window (Title as the text; with a WindowSmartPartInfo, its Icon and
        /// Location) and shows and activates the window.
        /// </summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control part = (Control)smartPart;
            Form window;
            if (!_Windows.TryGetValue(part, out window) || window.IsDisposed)
            {
                window = CreateForm(part);
                window.ClientSize = part.Size;
                part.Dock = DockStyle.Fill;
                window.Controls.Add(part);
                window.FormClosing += Window_FormClosing;
                _Windows[part] = window;
            }

            if (smartPartInfo != null)
            {
                window.Text = smartPartInfo.Title;
            }
            WindowSmartPartInfo windowInfo = smartPartInfo as WindowSmartPartInfo;
            if (windowInfo != null)
            {
                if (windowInfo.Icon != null)
                {
                    window.Icon = windowInfo.Icon;
                }
                window.StartPosition = FormStartPosition.Manual;
                window.Location = windowInfo.Location;
            }

            part.Visible = true;
            window.Show();
            window.Activate();
        }

        /// <summary>
        /// Makes the window that will hold the smart part. Override to supply another kind of form.
        /// </summary>
        protected virtual Form CreateForm(Control smartPart)
        {
            return new Form();
        }

        private void Window_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                ((Form)sender).Hide();
            }
        }
    }
}
