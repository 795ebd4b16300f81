/*
 * Tree node for a snippet folder that takes its name, icon and expanded state from the Folder. It
 * keeps its label in step with rename events and leaves the tree on removal events. An optional
 * folder-icon mode swaps open and closed images as the node expands and collapses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using LanraFen.Services;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    public class FolderNode : MenuedNode
    {
        #region Fields

        // The path of the folder
        private string folderPath;

        // The folder related to this node
        private Folder _Folder;

        // Need a flag of whether or not to show then folder icon
        private bool showFolderIcon;
        
        #endregion

        #region Properties

        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        #endregion

        #region Constructors

        public FolderNode() :
            base()
        {

        }

        /// <summary>
        /// Chains to the parameterless constructor, links the folder back to this node through
        /// Container, and accepts every drag effect, unlike clipboard nodes.
        /// </summary>
        public FolderNode(Folder folder) :
            this()
        {
            Folder = folder;
            Folder.FolderRemoved += new EventHandler(Folder_FolderRemoved);
            Folder.FolderRenamed += new EventHandler(Folder_FolderRenamed);
            folder.Container = this;

            Text = folder.Name;
            Image = folder.Icon;
            Selectable = true;
            Expanded = folder.Expanded;

            DragOverEffect = DragDropEffects.All;
        }
        
        #endregion

        #region Events

        void Folder_FolderRenamed(object sender, EventArgs e)
        {
            Text = Folder.Name;
        }

        void Folder_FolderRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }

        #endregion

        #region Properties

        public Folder Folder
        {
            get { return _Folder; }
            set { _Folder = value; }
        }
        /// <summary>
        /// Turning the flag on shows the closed-folder image at once, whatever the expanded state;
        /// turning it off clears the image, replacing the folder's own icon.
        /// </summary>
        public bool ShowFolderIcon
        {
            get { return showFolderIcon; }
            set 
            {
                showFolderIcon = value;

                if (showFolderIcon)
                    Image = Resources.Folder_close;
                else
                    Image = null;
            }
        }
        /// <summary>
        /// Returns the maximum order of all the snippets underneath the folder
        /// </summary>
        public int MaxOrder
        {
            // Reads only the last child and does not scan, so it gives the maximum only when
            // children are kept in ascending Order. With snippet orders 1, 2, 5 it returns 5; if
            // the last child is not a SnipItNode, or there are no children, it returns 0.
            get 
            {
                if (Nodes.Count > 0)
                {
                    SnipItNode node = Nodes[Nodes.Count - 1] as SnipItNode;
                    if (node != null)
                        return node.Order;

                    return 0;
                }
                else
                    return 0;
             }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Without folder-icon mode the image is left untouched; the base handler runs in either
        /// case.
        /// </summary>
        protected override void OnExpandedChanged()
        {
            if (this.ShowFolderIcon)
            {
                if (Expanded)
                {
                    Image = Resources.Folder;
                }
                else
                {
                    Image = Resources.Folder_close;
                }
            }

            base.OnExpandedChanged();
        }
        #endregion
    }
}
