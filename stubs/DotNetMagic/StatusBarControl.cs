// Stand-in for Crownwood.DotNetMagic.Controls.StatusBarControl and StatusPanel: written from
// LanraFen's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// A status bar (docked to the bottom by default) laying out its visible StatusPanels left to
    /// right: a Contents panel is as wide as its text, a None panel RequestedWidth wide, and the
    /// Spring panels share what is left.
    /// </summary>
    public class StatusBarControl : Control
    {
        #region Fields

        private StatusPanelCollection _StatusPanels;
        private VisualStyle _Style = VisualStyle.Plain;

        #endregion

        #region Constructors

        public StatusBarControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            _StatusPanels = new StatusPanelCollection(this);
            Dock = DockStyle.Bottom;
            Height = 24;
            ApplyStyle();
        }

        #endregion

        #region Properties

        public StatusPanelCollection StatusPanels
        {
            get { return _StatusPanels; }
        }

        /// <summary>
        /// Colours of the bar.
        /// </summary>
        public VisualStyle Style
        {
            get { return _Style; }
            set
            {
                _Style = value;
                ApplyStyle();
            }
        }

        #endregion

        #region Methods

        private void ApplyStyle()
        {
            Color light, dark, text;
            VisualStyleColors.Get(_Style, out light, out dark, out text);
            BackColor = light;
            ForeColor = text;
            foreach (StatusPanel panel in _StatusPanels)
            {
                panel.BackColor = light;
                panel.ForeColor = text;
            }
            Invalidate(true);
        }

        /// <summary>
        /// Lays the panels out itself (their Dock is not used).
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            const int gap = 2;
            List<StatusPanel> visible = new List<StatusPanel>();
            foreach (StatusPanel panel in _StatusPanels)
            {
                if (panel.Shown)
                {
                    visible.Add(panel);
                }
            }
            int available = ClientSize.Width - gap;
            int springs = 0;
            int[] widths = new int[visible.Count];
            for (int i = 0; i < visible.Count; i++)
            {
                StatusPanel panel = visible[i];
                if (panel.AutoSizing == StatusBarPanelAutoSize.Spring)
                {
                    springs++;
                }
                else
                {
                    widths[i] = panel.AutoSizing == StatusBarPanelAutoSize.Contents
                        ? TextRenderer.MeasureText(panel.Text, panel.Font).Width + 10
                        : panel.RequestedWidth;
                    available -= widths[i] + gap;
                }
            }
            int x = gap;
            for (int i = 0; i < visible.Count; i++)
            {
                StatusPanel panel = visible[i];
                if (panel.AutoSizing == StatusBarPanelAutoSize.Spring)
                {
                    widths[i] = Math.Max(0, available / springs - gap);
                }
                panel.SetBounds(x, gap, widths[i], Math.Max(0, ClientSize.Height - 2 * gap));
                x += widths[i] + gap;
            }
        }

        #endregion
    }

    /// <summary>
    /// The panels of a StatusBarControl, in display order.
    /// </summary>
    public class StatusPanelCollection : IEnumerable<StatusPanel>
    {
        private List<StatusPanel> _List = new List<StatusPanel>();
        private StatusBarControl _Owner;

        internal StatusPanelCollection(StatusBarControl owner)
        {
            _Owner = owner;
        }

        public void Add(StatusPanel panel)
        {
            _List.Add(panel);
            panel.BackColor = _Owner.BackColor;
            panel.ForeColor = _Owner.ForeColor;
            _Owner.Controls.Add(panel);
            _Owner.PerformLayout();
        }

        public void AddRange(StatusPanel[] panels)
        {
            foreach (StatusPanel panel in panels)
            {
                Add(panel);
            }
        }

        public IEnumerator<StatusPanel> GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One panel of a StatusBarControl: draws its Text aligned by Alignment.
    /// </summary>
    public class StatusPanel : ScrollableControl
    {
        #region Fields

        private StatusBarPanelAutoSize _AutoSizing = StatusBarPanelAutoSize.None;
        private int _RequestedWidth = 100;
        private StringAlignment _Alignment = StringAlignment.Near;
        private bool _Shown = true;

        #endregion

        public StatusPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        /// <summary>
        /// How the status bar sizes the panel.
        /// </summary>
        public StatusBarPanelAutoSize AutoSizing
        {
            get { return _AutoSizing; }
            set
            {
                _AutoSizing = value;
                RelayoutBar();
            }
        }

        /// <summary>
        /// Width of a panel whose AutoSizing is None.
        /// </summary>
        public int RequestedWidth
        {
            get { return _RequestedWidth; }
            set
            {
                _RequestedWidth = value;
                RelayoutBar();
            }
        }

        /// <summary>
        /// Horizontal alignment of the text.
        /// </summary>
        public StringAlignment Alignment
        {
            get { return _Alignment; }
            set
            {
                _Alignment = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The panel's own Visible setting, whether or not the bar is shown yet.
        /// </summary>
        internal bool Shown
        {
            get { return _Shown; }
        }

        #endregion

        #region Methods

        protected override void SetVisibleCore(bool value)
        {
            _Shown = value;
            base.SetVisibleCore(value);
            RelayoutBar();
        }

        private void RelayoutBar()
        {
            if (Parent != null)
            {
                Parent.PerformLayout();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
            RelayoutBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextFormatFlags align = _Alignment == StringAlignment.Far ? TextFormatFlags.Right
                : (_Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            Rectangle rect = new Rectangle(3, 0, Math.Max(0, Width - 6), Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, rect, ForeColor,
                align | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
        }

        #endregion
    }
}
