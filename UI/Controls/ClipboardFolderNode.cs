/*
 * Tree node for the clipboard-history folder. It builds one ClipboardNode per snippet when
 * constructed, and on each SnippetInserted event it adds a node at the top for the new snippet.
 * Drops onto it are refused.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    public class ClipboardFolderNode : MenuedNode, IFolderContainer 
    {
        private Folder _Folder;
        private System.Windows.Forms.ContextMenuStrip _ChildContextMenuStrip;


        public Folder Folder
        {
            get { return _Folder; }
            set { _Folder = value; }
        }

        public ClipboardFolderNode() :
            base()
        {
            Image = Resources.Paste;
        }

        public ContextMenuStrip ChildContextMenuStrip
        {
            get { return _ChildContextMenuStrip; }
            set { _ChildContextMenuStrip = value; }
        }

        public ClipboardFolderNode(Folder folder)
        {
            Folder = folder;
            Image = Resources.Paste;
            Text = "Clipboard History";

            DragOverEffect = DragDropEffects.None;

            // Initial nodes follow the folder's snippet order and are given no child context menu
            // here.
            foreach (Snippet snip in folder.Snippets)
            {
                ClipboardNode cbNode = new ClipboardNode(snip);
                this.Nodes.Add(cbNode);
            }

            Folder.SnippetInserted += new EventHandler(Folder_SnippetInserted);
        }

        /// <summary>
        /// Expects the new snippet at index 0 of Snippets, matching the node inserted at position
        /// 0; the child menu is read at insertion time, so a later change to ChildContextMenuStrip
        /// applies only to later nodes.
        /// </summary>
        void Folder_SnippetInserted(object sender, EventArgs e)
        {
            if (Folder.Snippets.Count > 0)
            {
                ClipboardNode node = new ClipboardNode(Folder.Snippets[0]);

                node.ContextMenuStrip = this.ChildContextMenuStrip;

                Nodes.Insert(0, node);
            }
        }

    }
}
