// Stand-in for Crownwood.DotNetMagic (TreeControl event arguments and delegates): written from
// LanraFen's calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// A node an event is about.
    /// </summary>
    public class NodeEventArgs : EventArgs
    {
        private Node _Node;

        public NodeEventArgs(Node node)
        {
            _Node = node;
        }

        public Node Node
        {
            get { return _Node; }
        }
    }

    /// <summary>
    /// A node an event is about; setting Cancel stops what the event announces.
    /// </summary>
    public class CancelNodeEventArgs : CancelEventArgs
    {
        private Node _Node;

        public CancelNodeEventArgs(Node node)
        {
            _Node = node;
        }

        public Node Node
        {
            get { return _Node; }
        }
    }

    /// <summary>
    /// Arguments of NodeDrag, raised when the user starts to drag a node.
    /// </summary>
    public class StartDragEventArgs : CancelEventArgs
    {
    }

    public delegate void NodeEventHandler(TreeControl sender, NodeEventArgs e);

    public delegate void CancelNodeEventHandler(TreeControl sender, CancelNodeEventArgs e);

    public delegate void StartDragEventHandler(TreeControl sender, StartDragEventArgs e);

    public delegate void NodeDragDropEventHandler(TreeControl sender, Node n, DragEventArgs e);
}
