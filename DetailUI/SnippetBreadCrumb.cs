/*
 * Shows a breadcrumb path as a row of labels in a flow panel. Each folder becomes an underlined,
 * hand-cursor label followed by a ">" separator, and a snippet becomes a plain label holding its
 * description. Crumbs only append, so a caller must clear and then re-add them in path order.
 * Clicking a folder crumb passes the folder stored in its Tag to the presenter. The presenter is
 * injected through the write-only Presenter property, which links it back to this view before
 * OnLoad calls OnViewReady.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace LanraFen.DetailUI
{
    [SmartPart]
    public partial class SnippetBreadCrumb : UserControl, ISnippetBreadCrumb
    {
        /// <summary>
        /// Assigned only through the Presenter setter; OnLoad and Folder_Click use it without a
        /// null check.
        /// </summary>
        private SnippetBreadCrumbPresenter _presenter;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CreateNew has ObjectBuilder build a fresh presenter for this view, and the setter points
        /// that presenter's View back here.
        /// </summary>
        [CreateNew]
        public SnippetBreadCrumbPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public SnippetBreadCrumb()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // OnViewReady runs before base.OnLoad, and any exception from either goes to the
                // presenter with this control's error code.
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 54000);
            }
        }

        /// <summary>
        /// Clear only takes the crumbs out of the panel, so each one is disposed here, with the
        /// tool tip and underline font a folder crumb carries.
        /// </summary>
        public void ClearBreadCrumbs()
        {
            // The crumbs are copied out first because Clear empties the collection, leaving
            // nothing to walk for disposal.
            Control[] crumbs = new Control[flowPanel.Controls.Count];
            flowPanel.Controls.CopyTo(crumbs, 0);
            flowPanel.Controls.Clear();
            foreach (Control crumb in crumbs)
            {
                toolTip.SetToolTip(crumb, null);
                crumb.Dispose();
                // Only folder crumbs carry a Folder tag, and only they own a separate underline
                // Font created in AddFolderCrumb.
                if (crumb.Tag is Folder)
                    crumb.Font.Dispose();
            }
        }

        public void AddFolderCrumb(Folder folder)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Text = folder.Name;
            l.Tag = folder;
			// This Font belongs to the label and is released by ClearBreadCrumbs.
			l.Font = new Font(l.Font, FontStyle.Underline);
            l.Cursor = Cursors.Hand;
            toolTip.SetToolTip(l, folder.Name);
            l.Click += new EventHandler(Folder_Click);
            flowPanel.Controls.Add(l);
            // A separator follows every folder, giving a row such as "Root > Sub > snippet
            // description".
            AddLabel(">");
        }

        public void AddSnippetCrumb(Snippet snippet)
        {
            // The snippet crumb has no Tag and no click handler, so it is not navigable.
            AddLabel(snippet.Description);
        }
        public void AddLabel(string text)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Text = text;
            flowPanel.Controls.Add(l);
        }
        #region Private Events
        /// <summary>
        /// When the folder label is clicked, tell the application to view the 
        ///   collection of snippets for the folder.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Folder_Click(object sender, EventArgs e)
        {
            try
            {
                // Only folder labels get this handler, but the casts still guard against another
                // sender or a label without a Folder tag.
                Label crumb = sender as Label;
                if (!(crumb == null))
                {
                    Folder folder = crumb.Tag as Folder;
                    if (folder != null)
                    {
                        _presenter.SelectFolder(folder);
                    }
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 54001);
            }
        }
        #endregion
    }
}
