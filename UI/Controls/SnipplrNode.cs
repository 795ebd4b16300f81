using System;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Tree node for one snippet of the Snipplr mirror. It is not a SnipItNode, so the commands on
    /// collection snippets never act on it; it refuses drops.
    /// </summary>
    public class SnipplrNode : MenuedNode, ISnippetContainer
    {
        #region Fields
        private Snippet _Snippet;
        #endregion

        #region Constructors
        /// <summary>
        /// snippet must not be null; the snippet gets this node as its Container.
        /// </summary>
        public SnipplrNode(Snippet snippet)
            : base()
        {
            _Snippet = snippet;
            snippet.Container = this;
            Image = Resources.File;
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
        #endregion

        #region Events
        void Snippet_SnippetChanged(object sender, EventArgs e)
        {
            _SetProperties();
        }

        /// <summary>
        /// Removing the snippet (deleted on Snipplr) takes its node out of the tree.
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
