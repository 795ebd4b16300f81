// Stand-in for Crownwood.DotNetMagic.Controls.NodeCollection: written from LanraFen's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// The child nodes of a Node, or the top-level nodes of a TreeControl. A node is in at most one
    /// collection: adding it elsewhere takes it out of the old one.
    /// </summary>
    public class NodeCollection : IEnumerable<Node>
    {
        #region Fields

        private List<Node> _List = new List<Node>();
        private Node _OwnerNode;
        private TreeControl _OwnerTree;

        #endregion

        #region Constructors

        internal NodeCollection(Node owner)
        {
            _OwnerNode = owner;
        }

        internal NodeCollection(TreeControl owner)
        {
            _OwnerTree = owner;
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return _List.Count; }
        }

        public Node this[int index]
        {
            get { return _List[index]; }
        }

        /// <summary>
        /// Index of the last node: every node of a collection is shown, so Count - 1 (-1 if empty).
        /// </summary>
        public int LastVisibleIndex
        {
            get { return _List.Count - 1; }
        }

        /// <summary>
        /// The node owning this collection, null for the tree's top-level collection.
        /// </summary>
        internal Node OwnerNode
        {
            get { return _OwnerNode; }
        }

        /// <summary>
        /// The tree this collection is shown in, if any.
        /// </summary>
        internal TreeControl TreeControl
        {
            get { return _OwnerTree != null ? _OwnerTree : (_OwnerNode == null ? null : _OwnerNode.TreeControl); }
        }

        #endregion

        #region Methods

        public int Add(Node node)
        {
            Insert(_List.Count, node);
            return _List.Count - 1;
        }

        /// <summary>
        /// Inserts the node at index (kept within 0..Count).
        /// </summary>
        public void Insert(int index, Node node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            node.Remove();
            index = Math.Max(0, Math.Min(index, _List.Count));
            _List.Insert(index, node);
            node._OwnerCollection = this;
            Changed();
        }

        public void Remove(Node node)
        {
            if (node != null && _List.Remove(node))
            {
                TreeControl tree = TreeControl;
                node._OwnerCollection = null;
                if (tree != null)
                {
                    tree.NodeRemoved(node);
                }
            }
        }

        public void Clear()
        {
            TreeControl tree = TreeControl;
            Node[] nodes = _List.ToArray();
            _List.Clear();
            foreach (Node node in nodes)
            {
                node._OwnerCollection = null;
                if (tree != null)
                {
                    tree.NodeRemoved(node);
                }
            }
        }

        public bool Contains(Node node)
        {
            return node != null && _List.Contains(node);
        }

        public int IndexOf(Node node)
        {
            return _List.IndexOf(node);
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Changed()
        {
            TreeControl tree = TreeControl;
            if (tree != null)
            {
                tree.NodesChanged();
            }
        }

        #endregion
    }
}
