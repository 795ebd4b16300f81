// Stand-in for Crownwood.DotNetMagic.Controls.Node: written from LanraFen's calls.
using System;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// One node of a TreeControl: text, image, tooltip and child nodes. The project derives its own
    /// node classes from it.
    /// </summary>
    public class Node
    {
        #region Fields

        /// <summary>
        /// Separator between node texts in FullPath.
        /// </summary>
        private const string PathSeparator = "\\";

        private string _Text = string.Empty;
        private string _Tooltip = string.Empty;
        private Image _Image;
        private bool _Expanded;
        private bool _Selectable = true;
        private object _Tag;
        private NodeCollection _Nodes;

        /// <summary>
        /// The collection holding this node, or null while detached.
        /// </summary>
        internal NodeCollection _OwnerCollection;

        #endregion

        #region Constructors

        public Node()
        {
            _Nodes = new NodeCollection(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when Text changes, including when a label edit commits a new text.
        /// </summary>
        public event EventHandler TextChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The label.
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                string text = value ?? string.Empty;
                if (text != _Text)
                {
                    _Text = text;
                    Changed();
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Text shown while the mouse rests on the node.
        /// </summary>
        public string Tooltip
        {
            get { return _Tooltip; }
            set { _Tooltip = value ?? string.Empty; }
        }

        /// <summary>
        /// Image drawn before the text; null draws none.
        /// </summary>
        public Image Image
        {
            get { return _Image; }
            set
            {
                _Image = value;
                Changed();
            }
        }

        /// <summary>
        /// Whether the child nodes are shown. Changing it calls OnExpandedChanged, then the tree
        /// raises AfterExpand or AfterCollapse.
        /// </summary>
        public bool Expanded
        {
            get { return _Expanded; }
            set
            {
                if (value != _Expanded)
                {
                    _Expanded = value;
                    OnExpandedChanged();
                    TreeControl tree = TreeControl;
                    if (tree != null)
                    {
                        tree.NodeExpandedChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Whether the user can select the node with mouse or keyboard.
        /// </summary>
        public bool Selectable
        {
            get { return _Selectable; }
            set { _Selectable = value; }
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        /// <summary>
        /// The child nodes.
        /// </summary>
        public NodeCollection Nodes
        {
            get { return _Nodes; }
        }

        /// <summary>
        /// The parent node; null for a top-level or detached node.
        /// </summary>
        public Node Parent
        {
            get { return _OwnerCollection == null ? null : _OwnerCollection.OwnerNode; }
        }

        /// <summary>
        /// The tree showing the node; null while it is not in a tree.
        /// </summary>
        public TreeControl TreeControl
        {
            get { return _OwnerCollection == null ? null : _OwnerCollection.TreeControl; }
        }

        /// <summary>
        /// Position among its siblings; -1 while detached.
        /// </summary>
        public int Index
        {
            get { return _OwnerCollection == null ? -1 : _OwnerCollection.IndexOf(this); }
        }

        /// <summary>
        /// The sibling before this node, or null.
        /// </summary>
        public Node PreviousNode
        {
            get
            {
                int index = Index;
                return index > 0 ? _OwnerCollection[index - 1] : null;
            }
        }

        /// <summary>
        /// The sibling after this node, or null.
        /// </summary>
        public Node NextNode
        {
            get
            {
                int index = Index;
                return (index >= 0 && index < _OwnerCollection.Count - 1) ? _OwnerCollection[index + 1] : null;
            }
        }

        /// <summary>
        /// The texts from the top-level node down to this one, joined by a backslash.
        /// </summary>
        public string FullPath
        {
            get
            {
                Node parent = Parent;
                return parent == null ? _Text : parent.FullPath + PathSeparator + _Text;
            }
        }

        #endregion

        #region Methods

        public void Expand()
        {
            Expanded = true;
        }

        public void Collapse()
        {
            Expanded = false;
        }

        /// <summary>
        /// Makes this node the tree's selected node (nothing while not in a tree).
        /// </summary>
        public void Select()
        {
            TreeControl tree = TreeControl;
            if (tree != null)
            {
                tree.SelectedNode = this;
            }
        }

        /// <summary>
        /// Takes the node out of its collection; nothing happens if it is already detached.
        /// </summary>
        public void Remove()
        {
            if (_OwnerCollection != null)
            {
                _OwnerCollection.Remove(this);
            }
        }

        /// <summary>
        /// Opens a text box over the label. Enter or leaving the box commits (TextChanged is raised
        /// if the text differs), Escape cancels. Works whatever the tree's LabelEdit is.
        /// </summary>
        public void BeginEdit()
        {
            TreeControl tree = TreeControl;
            if (tree != null)
            {
                tree.BeginEdit(this);
            }
        }

        /// <summary>
        /// Called after Expanded changes, before the tree raises AfterExpand/AfterCollapse.
        /// </summary>
        protected virtual void OnExpandedChanged()
        {
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            EventHandler handler = TextChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Tells the tree to redraw.
        /// </summary>
        private void Changed()
        {
            TreeControl tree = TreeControl;
            if (tree != null)
            {
                tree.NodesChanged();
            }
        }

        public override string ToString()
        {
            return _Text;
        }

        #endregion
    }
}
