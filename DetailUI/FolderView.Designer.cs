namespace LanraFen.DetailUI
{
    partial class FolderView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null) _presenter.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanraFen.DetailUI.FolderView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelDescription = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lnkEdit = new System.Windows.Forms.Label();
            this.lblDescPrompt = new System.Windows.Forms.Label();
            this.txtFolderName = new System.Windows.Forms.TextBox();
            this.btnRename = new System.Windows.Forms.Button();
            this.folderTop = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmbViewMode = new System.Windows.Forms.ToolStripComboBox();
            this.btnParentFolder = new System.Windows.Forms.ToolStripButton();
            this.btnSubFolder = new System.Windows.Forms.ToolStripButton();
            this.buttonImport = new System.Windows.Forms.ToolStripButton();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.folderListView = new System.Windows.Forms.ListView();
            this.chDesc = new System.Windows.Forms.ColumnHeader();
            this.chCategory = new System.Windows.Forms.ColumnHeader();
            this.chTags = new System.Windows.Forms.ColumnHeader();
            this.ItemContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snippetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelDescription.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.ItemContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snippetBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "File.gif");
            this.imageList.Images.SetKeyName(1, "Folder_close.gif");
            // 
            // panelDescription
            // 
            this.panelDescription.Controls.Add(this.lblDescription);
            this.panelDescription.Controls.Add(this.lnkEdit);
            this.panelDescription.Controls.Add(this.lblDescPrompt);
            this.panelDescription.Controls.Add(this.txtFolderName);
            this.panelDescription.Controls.Add(this.btnRename);
            this.panelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDescription.Location = new System.Drawing.Point(0, 23);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.panelDescription.Size = new System.Drawing.Size(814, 25);
            this.panelDescription.TabIndex = 12;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(6, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(119, 18);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Folder Name";
            // 
            // lnkEdit
            // 
            this.lnkEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkEdit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkEdit.Location = new System.Drawing.Point(131, 0);
            this.lnkEdit.Name = "lnkEdit";
            this.lnkEdit.Size = new System.Drawing.Size(64, 20);
            this.lnkEdit.TabIndex = 6;
            this.lnkEdit.Text = "(Rename)";
            this.lnkEdit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkEdit.Click += new System.EventHandler(this.lnkEdit_Click);
            // 
            // lblDescPrompt
            // 
            this.lblDescPrompt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescPrompt.Location = new System.Drawing.Point(201, 0);
            this.lblDescPrompt.Name = "lblDescPrompt";
            this.lblDescPrompt.Size = new System.Drawing.Size(84, 23);
            this.lblDescPrompt.TabIndex = 4;
            this.lblDescPrompt.Text = "Folder Name: ";
            this.lblDescPrompt.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblDescPrompt.Visible = false;
            // 
            // txtFolderName
            // 
            this.txtFolderName.AllowDrop = true;
            this.txtFolderName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFolderName.Location = new System.Drawing.Point(291, 3);
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.Size = new System.Drawing.Size(309, 21);
            this.txtFolderName.TabIndex = 3;
            this.txtFolderName.Visible = false;
            // 
            // btnRename
            // 
            this.btnRename.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRename.ForeColor = System.Drawing.Color.Black;
            this.btnRename.Location = new System.Drawing.Point(606, 3);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(75, 23);
            this.btnRename.TabIndex = 5;
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Visible = false;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // folderTop
            // 
            this.folderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.folderTop.Location = new System.Drawing.Point(0, 0);
            this.folderTop.Name = "folderTop";
            this.folderTop.Size = new System.Drawing.Size(814, 23);
            this.folderTop.TabIndex = 11;
            this.folderTop.Text = "deckWorkspace1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmbViewMode,
            this.btnParentFolder,
            this.btnSubFolder,
            this.buttonImport,
            this.buttonExport});
            this.toolStrip1.Location = new System.Drawing.Point(0, 48);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(814, 27);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // cmbViewMode
            // 
            this.cmbViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbViewMode.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbViewMode.Items.AddRange(new object[] {
            "Large Icon",
            "Details",
            "Small Icon",
            "List",
            "Tile"});
            this.cmbViewMode.Name = "cmbViewMode";
            this.cmbViewMode.Size = new System.Drawing.Size(121, 27);
            this.cmbViewMode.SelectedIndexChanged += new System.EventHandler(this.cmbViewMode_SelectedIndexChanged);
            // 
            // btnParentFolder
            // 
            this.btnParentFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnParentFolder.Image = global::LanraFen.DetailUI.Properties.Resources.ParentFolder;
            this.btnParentFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnParentFolder.Name = "btnParentFolder";
            this.btnParentFolder.Size = new System.Drawing.Size(23, 24);
            this.btnParentFolder.Text = "Go To Parent Folder";
            this.btnParentFolder.Click += new System.EventHandler(this.btnParentFolder_Click);
            // 
            // btnSubFolder
            // 
            this.btnSubFolder.AutoSize = false;
            this.btnSubFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubFolder.Image = global::LanraFen.DetailUI.Properties.Resources.AddSubfolder;
            this.btnSubFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubFolder.Name = "btnSubFolder";
            this.btnSubFolder.Size = new System.Drawing.Size(24, 24);
            this.btnSubFolder.Text = "New Subfolder";
            this.btnSubFolder.Click += new System.EventHandler(this.btnSubFolder_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.AutoSize = false;
            this.buttonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonImport.Image = ((System.Drawing.Image)(resources.GetObject("buttonImport.Image")));
            this.buttonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(24, 24);
            this.buttonImport.Text = "Import";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.AutoSize = false;
            this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExport.Image = ((System.Drawing.Image)(resources.GetObject("buttonExport.Image")));
            this.buttonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(24, 24);
            this.buttonExport.Text = "Export";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // folderListView
            // 
            this.folderListView.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.folderListView.AllowColumnReorder = true;
            this.folderListView.AllowDrop = true;
            this.folderListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDesc,
            this.chCategory,
            this.chTags});
            this.folderListView.ContextMenuStrip = this.ItemContextMenu;
            this.folderListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderListView.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.folderListView.FullRowSelect = true;
            this.folderListView.LabelEdit = true;
            this.folderListView.LargeImageList = this.imageList;
            this.folderListView.Location = new System.Drawing.Point(0, 75);
            this.folderListView.Name = "folderListView";
            this.folderListView.ShowItemToolTips = true;
            this.folderListView.Size = new System.Drawing.Size(814, 302);
            this.folderListView.SmallImageList = this.imageList;
            this.folderListView.TabIndex = 15;
            this.folderListView.UseCompatibleStateImageBehavior = false;
            this.folderListView.View = System.Windows.Forms.View.Details;
            this.folderListView.ItemActivate += new System.EventHandler(this.folderListView_ItemActivate);
            this.folderListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.folderListView_DragDrop);
            this.folderListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.folderListView_ItemDrag);
            this.folderListView.DragOver += new System.Windows.Forms.DragEventHandler(this.folderListView_DragOver);
            // 
            // chDesc
            // 
            this.chDesc.Text = "Description";
            this.chDesc.Width = 142;
            // 
            // chCategory
            // 
            this.chCategory.Text = "Category";
            this.chCategory.Width = 103;
            // 
            // chTags
            // 
            this.chTags.Text = "Tags";
            this.chTags.Width = 320;
            // 
            // ItemContextMenu
            // 
            this.ItemContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator2,
            this.propertiesToolStripMenuItem});
            this.ItemContextMenu.Name = "ItemContextMenu";
            this.ItemContextMenu.Size = new System.Drawing.Size(153, 126);
            this.ItemContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ItemContextMenu_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.folderListView_ItemActivate);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // snippetBindingSource
            // 
            this.snippetBindingSource.DataSource = typeof(LanraFen.Services.Interface.Snippet);
            // 
            // FolderView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.folderListView);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panelDescription);
            this.Controls.Add(this.folderTop);
            this.Name = "FolderView";
            this.Size = new System.Drawing.Size(814, 377);
            this.panelDescription.ResumeLayout(false);
            this.panelDescription.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ItemContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.snippetBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.BindingSource snippetBindingSource;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.FlowLayoutPanel panelDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblDescPrompt;
        private System.Windows.Forms.TextBox txtFolderName;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace folderTop;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox cmbViewMode;
        private System.Windows.Forms.ListView folderListView;
        private System.Windows.Forms.ColumnHeader chDesc;
        private System.Windows.Forms.ColumnHeader chCategory;
        private System.Windows.Forms.ColumnHeader chTags;
        private System.Windows.Forms.ToolStripButton btnSubFolder;
        private System.Windows.Forms.ToolStripButton buttonImport;
        private System.Windows.Forms.ToolStripButton buttonExport;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.ToolStripButton btnParentFolder;
        private System.Windows.Forms.ContextMenuStrip ItemContextMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.Label lnkEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
    }
}
