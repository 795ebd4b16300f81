// Stand-in for LogicNP.ShellObjects.ShellAppBar: written from LanraFen's calls. A plain app bar:
// it places the host form against the chosen edge of the chosen screen's working area, snaps it to
// the nearest allowed edge after the user moves it, and, while AutoHide is on, slides it off the
// edge (leaving a thin strip) when the mouse is away and the form is not active. It does not
// reserve screen space for other windows.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LogicNP.ShellObjects
{
    /// <summary>
    /// Keeps a form docked to a screen edge.
    /// </summary>
    public class ShellAppBar : Component, ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// Pixels of an auto-hidden bar left on the screen, so the mouse can bring it back.
        /// </summary>
        private const int HiddenStripWidth = 3;

        private DockingEdges _DockingEdge = DockingEdges.Left;
        private DragDockingEdges _AllowedDragDockingEdges = DragDockingEdges.None;
        private bool _AllowResize;
        private bool _AutoHide;
        private Screen _DockingScreen;
        private Form _HostForm;
        private bool _Initializing;
        private bool _Placing;
        private bool _Hidden;
        private bool _Disposed;
        private Timer _MoveTimer;
        private Timer _HideTimer;

        #endregion

        #region Constructors

        public ShellAppBar(IContainer container)
        {
            _MoveTimer = new Timer();
            _MoveTimer.Interval = 300;
            _MoveTimer.Tick += new EventHandler(MoveTimer_Tick);
            _HideTimer = new Timer();
            _HideTimer.Interval = 250;
            _HideTimer.Tick += new EventHandler(HideTimer_Tick);
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the docking edge changes, by code or by the user moving the bar.
        /// </summary>
        public event EventHandler DockingEdgeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The edges the user may move the bar to.
        /// </summary>
        public DragDockingEdges AllowedDragDockingEdges
        {
            get { return _AllowedDragDockingEdges; }
            set { _AllowedDragDockingEdges = value; }
        }

        /// <summary>
        /// Whether the user may resize the bar (kept only; the form's own border decides).
        /// </summary>
        public bool AllowResize
        {
            get { return _AllowResize; }
            set { _AllowResize = value; }
        }

        /// <summary>
        /// The edge the bar is docked to.
        /// </summary>
        public DockingEdges DockingEdge
        {
            get { return _DockingEdge; }
            set
            {
                bool changed = value != _DockingEdge;
                _DockingEdge = value;
                Place();
                if (changed)
                {
                    OnDockingEdgeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The screen the bar is docked on: the object last assigned, else the primary screen.
        /// </summary>
        public Screen DockingScreen
        {
            get
            {
                if (_DockingScreen != null)
                {
                    return _DockingScreen;
                }
                foreach (Screen s in Screen.AllScreens)
                {
                    if (s.Primary)
                    {
                        return s;
                    }
                }
                return Screen.PrimaryScreen;
            }
            set
            {
                _DockingScreen = value;
                Place();
            }
        }

        /// <summary>
        /// true: the bar slides off its edge while the mouse is away and the form is not active.
        /// false: the bar stays shown.
        /// </summary>
        public bool AutoHide
        {
            get { return _AutoHide; }
            set
            {
                _AutoHide = value;
                if (_AutoHide)
                {
                    if (!_Disposed)
                    {
                        _HideTimer.Start();
                    }
                }
                else
                {
                    _HideTimer.Stop();
                    if (_Hidden)
                    {
                        _Hidden = false;
                        Place();
                    }
                }
            }
        }

        /// <summary>
        /// The form kept against the edge. null detaches the current form and leaves it where it is.
        /// </summary>
        public Form HostForm
        {
            get { return _HostForm; }
            set
            {
                if (_HostForm == value)
                {
                    return;
                }
                DetachHost();
                _Hidden = false;
                _HostForm = value;
                if (_HostForm != null)
                {
                    _HostForm.StartPosition = FormStartPosition.Manual;
                    _HostForm.LocationChanged += new EventHandler(HostForm_Moved);
                    _HostForm.SizeChanged += new EventHandler(HostForm_Moved);
                    _HostForm.VisibleChanged += new EventHandler(HostForm_VisibleChanged);
                    _HostForm.Disposed += new EventHandler(HostForm_Disposed);
                    Place();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the edge and the screen together and places the bar once.
        /// </summary>
        public void SetDockingEdgeAndScreen(DockingEdges edge, Screen screen)
        {
            bool changed = edge != _DockingEdge;
            _DockingEdge = edge;
            _DockingScreen = screen;
            Place();
            if (changed)
            {
                OnDockingEdgeChanged(EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
            _Initializing = true;
        }

        public void EndInit()
        {
            _Initializing = false;
            Place();
        }

        protected virtual void OnDockingEdgeChanged(EventArgs e)
        {
            EventHandler handler = DockingEdgeChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_Disposed)
            {
                _Disposed = true;
                _MoveTimer.Stop();
                _HideTimer.Stop();
                DetachHost();
                _HostForm = null;
                _MoveTimer.Dispose();
                _HideTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the host form against the docking edge of the screen's working area, keeping its
        /// width (left/right) or height (top/bottom). A hidden bar is moved off the edge but a strip.
        /// </summary>
        private void Place()
        {
            if (_Initializing || _Disposed || _HostForm == null || _HostForm.IsDisposed)
            {
                return;
            }
            Rectangle area = DockingScreen.WorkingArea;
            int width = _HostForm.Width;
            int height = _HostForm.Height;
            Rectangle bounds;
            switch (_DockingEdge)
            {
                case DockingEdges.Top:
                    bounds = new Rectangle(area.Left, _Hidden ? area.Top - height + HiddenStripWidth : area.Top, area.Width, height);
                    break;
                case DockingEdges.Bottom:
                    bounds = new Rectangle(area.Left, _Hidden ? area.Bottom - HiddenStripWidth : area.Bottom - height, area.Width, height);
                    break;
                case DockingEdges.Right:
                    bounds = new Rectangle(_Hidden ? area.Right - HiddenStripWidth : area.Right - width, area.Top, width, area.Height);
                    break;
                default:
                    bounds = new Rectangle(_Hidden ? area.Left - width + HiddenStripWidth : area.Left, area.Top, width, area.Height);
                    break;
            }
            if (_HostForm.Bounds != bounds)
            {
                _Placing = true;
                try
                {
                    _HostForm.Bounds = bounds;
                }
                finally
                {
                    _Placing = false;
                }
            }
        }

        /// <summary>
        /// The allowed drag edge nearest to the centre of the form, or the current edge if the user
        /// may not drag to any edge.
        /// </summary>
        private DockingEdges NearestAllowedEdge()
        {
            Rectangle area = DockingScreen.Bounds;
            Rectangle form = _HostForm.Bounds;
            int cx = form.Left + form.Width / 2;
            int cy = form.Top + form.Height / 2;
            DockingEdges nearest = _DockingEdge;
            int best = int.MaxValue;
            CheckEdge(DragDockingEdges.Left, DockingEdges.Left, cx - area.Left, ref nearest, ref best);
            CheckEdge(DragDockingEdges.Right, DockingEdges.Right, area.Right - cx, ref nearest, ref best);
            CheckEdge(DragDockingEdges.Top, DockingEdges.Top, cy - area.Top, ref nearest, ref best);
            CheckEdge(DragDockingEdges.Bottom, DockingEdges.Bottom, area.Bottom - cy, ref nearest, ref best);
            return nearest;
        }

        private void CheckEdge(DragDockingEdges flag, DockingEdges edge, int distance, ref DockingEdges nearest, ref int best)
        {
            if ((_AllowedDragDockingEdges & flag) == flag && distance < best)
            {
                best = distance;
                nearest = edge;
            }
        }

        private void DetachHost()
        {
            if (_HostForm != null)
            {
                _HostForm.LocationChanged -= new EventHandler(HostForm_Moved);
                _HostForm.SizeChanged -= new EventHandler(HostForm_Moved);
                _HostForm.VisibleChanged -= new EventHandler(HostForm_VisibleChanged);
                _HostForm.Disposed -= new EventHandler(HostForm_Disposed);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A move or resize not made here is settled once it stops: the bar then snaps to the
        /// nearest allowed edge.
        /// </summary>
        private void HostForm_Moved(object sender, EventArgs e)
        {
            if (_Placing || _Initializing || _Disposed)
            {
                return;
            }
            _MoveTimer.Stop();
            _MoveTimer.Start();
        }

        private void MoveTimer_Tick(object sender, EventArgs e)
        {
            _MoveTimer.Stop();
            if (_HostForm == null || _HostForm.IsDisposed || !_HostForm.Visible)
            {
                return;
            }
            DockingEdges edge = NearestAllowedEdge();
            bool changed = edge != _DockingEdge;
            _DockingEdge = edge;
            Place();
            if (changed)
            {
                OnDockingEdgeChanged(EventArgs.Empty);
            }
        }

        private void HostForm_VisibleChanged(object sender, EventArgs e)
        {
            if (_HostForm != null && _HostForm.Visible)
            {
                _Hidden = false;
                Place();
            }
        }

        private void HostForm_Disposed(object sender, EventArgs e)
        {
            DetachHost();
            _HostForm = null;
        }

        /// <summary>
        /// Auto-hide: slides the bar away when the mouse is off it and the form is not active, and
        /// back when the mouse touches the strip left on the screen.
        /// </summary>
        private void HideTimer_Tick(object sender, EventArgs e)
        {
            if (!_AutoHide || _HostForm == null || _HostForm.IsDisposed || !_HostForm.Visible)
            {
                return;
            }
            bool mouseOver = _HostForm.Bounds.Contains(Control.MousePosition);
            if (_Hidden)
            {
                if (mouseOver)
                {
                    _Hidden = false;
                    Place();
                }
            }
            else if (!mouseOver && Control.MouseButtons == MouseButtons.None && Form.ActiveForm != _HostForm)
            {
                _Hidden = true;
                Place();
            }
        }

        #endregion
    }
}
