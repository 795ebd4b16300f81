/*
 * Tree node for one clipboard snippet that mirrors its description and preview text and follows
 * its lifecycle: a change event refreshes the text, and a removal event takes the node out of the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    public class ClipboardNode : MenuedNode, ISnippetContainer
    {
        private Snippet _Snippet;

        public ClipboardNode() :
            base()
        {
            Image = Resources.File;
        }

        public Snippet Snippet
        {
            get { return _Snippet; }
            set { _Snippet = value; }
        }

        public ClipboardNode(Snippet snip)
        {
            Snippet = snip;
            // Back-reference from the snippet to its node, set before the event handlers are
            // attached.
            snip.Container = this;
            DragOverEffect = DragDropEffects.None;
            Image = Resources.File;
            _SetProperties();

            Snippet.SnippetRemoved += new EventHandler(Snippet_SnippetRemoved);
            snip.SnippetChanged += new EventHandler(Snippet_SnippetChanged);
            
        }

        void Snippet_SnippetChanged(object sender, EventArgs e)
        {
            _SetProperties();
        }

        void Snippet_SnippetRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }

        /// <summary>
        /// Text shows the description and the tooltip the preview text; both are re-read on every
        /// change event.
        /// </summary>
        private void _SetProperties()
        {
            Tooltip = Snippet.PreviewText;
            Text = Snippet.Description;
        }
    }
}
