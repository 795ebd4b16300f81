// Stand-in for Crownwood.DotNetMagic.Controls.TabbedGroups: written from LanraFen's calls. One leaf
// of tab pages (shown by a Windows Forms TabControl) whose page order and selected page can be
// saved to and loaded from a file. A middle click on a tab asks PageCloseRequest before closing it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// A group of tab pages. It has one leaf, ActiveLeaf; pages are added to ActiveLeaf.TabPages.
    /// </summary>
    public class TabbedGroups : Control, ISupportInitialize
    {
        /// <summary>
        /// Handler of PageCloseRequest.
        /// </summary>
        public delegate void PageCloseRequestHandler(TabbedGroups tg, TGCloseRequestEventArgs e);

        #region Fields

        private TabGroupLeaf _Leaf;
        private TabGroupLeaf _ProminentLeaf;
        private bool _AtLeastOneLeaf = true;
        private Color _ResizeBarColor = SystemColors.Control;
        private VisualStyle _Style = VisualStyle.Plain;

        #endregion

        #region Constructors

        public TabbedGroups()
        {
            _Leaf = new TabGroupLeaf(this);
            Controls.Add(_Leaf.TabControl);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised before the user closes a page; Cancel keeps it.
        /// </summary>
        public event PageCloseRequestHandler PageCloseRequest;

        #endregion

        #region Properties

        /// <summary>
        /// The leaf pages are added to (the only leaf).
        /// </summary>
        public TabGroupLeaf ActiveLeaf
        {
            get { return _Leaf; }
        }

        /// <summary>
        /// Kept only: there is always exactly one leaf.
        /// </summary>
        public bool AtLeastOneLeaf
        {
            get { return _AtLeastOneLeaf; }
            set { _AtLeastOneLeaf = value; }
        }

        /// <summary>
        /// Kept only: the one leaf always fills the control.
        /// </summary>
        public TabGroupLeaf ProminentLeaf
        {
            get { return _ProminentLeaf; }
            set { _ProminentLeaf = value; }
        }

        /// <summary>
        /// Kept only: a single leaf has no resize bars.
        /// </summary>
        public Color ResizeBarColor
        {
            get { return _ResizeBarColor; }
            set { _ResizeBarColor = value; }
        }

        /// <summary>
        /// Colours of the control (its back colour).
        /// </summary>
        public VisualStyle Style
        {
            get { return _Style; }
            set
            {
                _Style = value;
                Color light, dark, text;
                VisualStyleColors.Get(_Style, out light, out dark, out text);
                BackColor = light;
            }
        }

        #endregion

        #region Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Writes the layout: the pages' titles in order and the selected page's title.
        /// </summary>
        public void SaveConfigToFile(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("TabbedGroups");
            doc.AppendChild(root);
            XmlElement leaf = doc.CreateElement("Leaf");
            root.AppendChild(leaf);
            foreach (TabPage page in _Leaf.TabPages)
            {
                XmlElement element = doc.CreateElement("Page");
                element.SetAttribute("Title", page.Title);
                element.SetAttribute("Selected", page.Selected ? "true" : "false");
                leaf.AppendChild(element);
            }
            doc.Save(filename);
        }

        /// <summary>
        /// Applies a saved layout to the pages present: pages named in the file move to the saved
        /// order (others follow), and the saved selected page is selected.
        /// </summary>
        public void LoadConfigFromFile(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            List<TabPage> ordered = new List<TabPage>();
            TabPage selected = null;
            foreach (XmlElement element in doc.SelectNodes("/TabbedGroups/Leaf/Page"))
            {
                TabPage page = _Leaf.TabPages.FindByTitle(element.GetAttribute("Title"), ordered);
                if (page != null)
                {
                    ordered.Add(page);
                    if (element.GetAttribute("Selected") == "true")
                    {
                        selected = page;
                    }
                }
            }
            foreach (TabPage page in _Leaf.TabPages)
            {
                if (!ordered.Contains(page))
                {
                    ordered.Add(page);
                }
            }
            _Leaf.TabPages.Reorder(ordered);
            if (selected != null)
            {
                selected.Selected = true;
            }
        }

        /// <summary>
        /// Asks PageCloseRequest, then closes the page unless a handler cancelled.
        /// </summary>
        internal void RequestClose(TabGroupLeaf leaf, TabPage page)
        {
            TGCloseRequestEventArgs e = new TGCloseRequestEventArgs();
            OnPageCloseRequest(e);
            if (!e.Cancel)
            {
                leaf.TabPages.Remove(page);
            }
        }

        protected virtual void OnPageCloseRequest(TGCloseRequestEventArgs e)
        {
            PageCloseRequestHandler handler = PageCloseRequest;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// Arguments of TabbedGroups.PageCloseRequest.
    /// </summary>
    public class TGCloseRequestEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// A set of tab pages shown together.
    /// </summary>
    public class TabGroupLeaf
    {
        private TabbedGroups _TabbedGroups;
        private TabControl _TabControl;
        private TabPageCollection _TabPages;

        internal TabGroupLeaf(TabbedGroups owner)
        {
            _TabbedGroups = owner;
            _TabControl = new TabControl();
            _TabControl.Dock = DockStyle.Fill;
            _TabControl.MouseUp += new MouseEventHandler(TabControl_MouseUp);
            _TabPages = new TabPageCollection(this);
        }

        public TabPageCollection TabPages
        {
            get { return _TabPages; }
        }

        internal TabControl TabControl
        {
            get { return _TabControl; }
        }

        private void TabControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Middle)
            {
                return;
            }
            for (int i = 0; i < _TabControl.TabCount && i < _TabPages.Count; i++)
            {
                if (_TabControl.GetTabRect(i).Contains(e.Location))
                {
                    _TabbedGroups.RequestClose(this, _TabPages[i]);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The pages of a leaf, in tab order.
    /// </summary>
    public class TabPageCollection : IEnumerable<TabPage>
    {
        private List<TabPage> _List = new List<TabPage>();
        private TabGroupLeaf _Leaf;

        internal TabPageCollection(TabGroupLeaf leaf)
        {
            _Leaf = leaf;
        }

        public int Count
        {
            get { return _List.Count; }
        }

        public TabPage this[int index]
        {
            get { return _List[index]; }
        }

        public TabPage Add(TabPage page)
        {
            _List.Add(page);
            page.Leaf = _Leaf;
            _Leaf.TabControl.TabPages.Add(page.Page);
            return page;
        }

        public void Remove(TabPage page)
        {
            if (_List.Remove(page))
            {
                _Leaf.TabControl.TabPages.Remove(page.Page);
                page.Leaf = null;
            }
        }

        /// <summary>
        /// The first page with the title that is not in skip, or null.
        /// </summary>
        internal TabPage FindByTitle(string title, List<TabPage> skip)
        {
            foreach (TabPage page in _List)
            {
                if (page.Title == title && !skip.Contains(page))
                {
                    return page;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts the pages (the same set) in the given order.
        /// </summary>
        internal void Reorder(List<TabPage> ordered)
        {
            _List = new List<TabPage>(ordered);
            TabControl control = _Leaf.TabControl;
            control.TabPages.Clear();
            foreach (TabPage page in _List)
            {
                control.TabPages.Add(page.Page);
            }
        }

        public IEnumerator<TabPage> GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One tab: a Title and the Control it shows (docked to fill the page).
    /// </summary>
    public class TabPage
    {
        private System.Windows.Forms.TabPage _Page = new System.Windows.Forms.TabPage();
        private Control _Control;
        private TabGroupLeaf _Leaf;

        public TabPage(string title, Control control)
        {
            Title = title;
            Control = control;
        }

        /// <summary>
        /// The text on the tab.
        /// </summary>
        public string Title
        {
            get { return _Page.Text; }
            set { _Page.Text = value; }
        }

        /// <summary>
        /// The control shown by the page; null for none.
        /// </summary>
        public Control Control
        {
            get { return _Control; }
            set
            {
                if (_Control != null)
                {
                    _Page.Controls.Remove(_Control);
                }
                _Control = value;
                if (_Control != null)
                {
                    _Control.Dock = DockStyle.Fill;
                    _Page.Controls.Add(_Control);
                }
            }
        }

        /// <summary>
        /// Whether this is the leaf's shown page; setting true shows it.
        /// </summary>
        public bool Selected
        {
            get { return _Leaf != null && _Leaf.TabControl.SelectedTab == _Page; }
            set
            {
                if (value && _Leaf != null)
                {
                    _Leaf.TabControl.SelectedTab = _Page;
                }
            }
        }

        /// <summary>
        /// The leaf holding the page, or null.
        /// </summary>
        internal TabGroupLeaf Leaf
        {
            set { _Leaf = value; }
        }

        internal System.Windows.Forms.TabPage Page
        {
            get { return _Page; }
        }
    }
}
