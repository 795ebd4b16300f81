using System;
using System.Windows.Forms;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Tree node for one snippet of a collection; it follows the snippet's change and removal
    /// events and accepts drops (a snippet dropped on it takes its place in the folder).
    /// </summary>
    public class SnipItNode : MenuedNode, ISnippetContainer
    {
        #region Fields
        private Snippet _Snippet;
        #endregion

        #region Constructors
        /// <summary>
        /// snippet must not be null; the snippet gets this node as its Container.
        /// </summary>
        public SnipItNode(Snippet snippet)
            : base()
        {
            _Snippet = snippet;
            snippet.Container = this;
            Image = Resources.File;
            DragOverEffect = DragDropEffects.All;
            _SetProperties();

            snippet.SnippetChanged += new EventHandler(Snippet_SnippetChanged);
            snippet.SnippetRemoved += new EventHandler(Snippet_SnippetRemoved);
        }
        #endregion

        #region Properties
        public Snippet Snippet
        {
            get { return _Snippet; }
        }

        /// <summary>
        /// The snippet's place in its folder.
        /// </summary>
        public int Order
        {
            get { return _Snippet.Order; }
        }
        #endregion

        #region Events
        void Snippet_SnippetChanged(object sender, EventArgs e)
        {
            _SetProperties();
        }

        /// <summary>
        /// Removing the snippet takes its node out of the tree.
        /// </summary>
        void Snippet_SnippetRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }
        #endregion

        #region Methods
        private void _SetProperties()
        {
            Text = _Snippet.Description;
            Tooltip = _Snippet.PreviewText;
        }
        #endregion
    }
}
