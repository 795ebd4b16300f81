using System;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// Tree node for a folder of the Snipplr mirror. It is not a FolderNode, so the folder
    /// commands, drops and moves of collections never act on it; removing the folder removes the
    /// node.
    /// </summary>
    public class SnipplrFolderNode : MenuedNode
    {
        #region Fields
        private Folder _Folder;
        private bool _ShowFolderIcon;
        #endregion

        #region Constructors
        /// <summary>
        /// folder must not be null; the folder gets this node as its Container.
        /// </summary>
        public SnipplrFolderNode(Folder folder)
            : base()
        {
            _Folder = folder;
            folder.Container = this;
            Text = folder.Name;

            folder.FolderRemoved += new EventHandler(Folder_FolderRemoved);
        }
        #endregion

        #region Properties
        public Folder Folder
        {
            get { return _Folder; }
        }

        /// <summary>
        /// true shows the closed or open folder image following Expanded; false clears the image.
        /// </summary>
        public bool ShowFolderIcon
        {
            get { return _ShowFolderIcon; }
            set
            {
                _ShowFolderIcon = value;
                if (_ShowFolderIcon)
                    Image = Expanded ? Resources.Folder : Resources.Folder_close;
                else
                    Image = null;
            }
        }
        #endregion

        #region Events
        void Folder_FolderRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }
        #endregion

        #region Methods
        protected override void OnExpandedChanged()
        {
            if (_ShowFolderIcon)
            {
                Image = Expanded ? Resources.Folder : Resources.Folder_close;
            }
            base.OnExpandedChanged();
        }
        #endregion
    }
}
