namespace LanraFen.DetailUI
{
    partial class DetailWorkspace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.detailTop = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.panelDescription = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lnkEdit = new System.Windows.Forms.Label();
            this.lblDescPrompt = new System.Windows.Forms.Label();
            this._tabbedGroups = new LanraFen.Infrastructure.Library.UI.TabbedGroupsWorkspace();
            this.txtDescription = new System.Windows.Forms.ComboBox();
            this.panelDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tabbedGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // detailTop
            // 
            this.detailTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.detailTop.Location = new System.Drawing.Point(0, 0);
            this.detailTop.Name = "detailTop";
            this.detailTop.Size = new System.Drawing.Size(724, 23);
            this.detailTop.TabIndex = 6;
            this.detailTop.Text = "deckWorkspace1";
            // 
            // panelDescription
            // 
            this.panelDescription.Controls.Add(this.lblDescription);
            this.panelDescription.Controls.Add(this.lnkEdit);
            this.panelDescription.Controls.Add(this.lblDescPrompt);
            this.panelDescription.Controls.Add(this.txtDescription);
            this.panelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDescription.Location = new System.Drawing.Point(0, 23);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.panelDescription.Size = new System.Drawing.Size(724, 25);
            this.panelDescription.TabIndex = 10;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(6, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(177, 18);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Snippet Description";
            // 
            // lnkEdit
            // 
            this.lnkEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkEdit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkEdit.Location = new System.Drawing.Point(189, 0);
            this.lnkEdit.Name = "lnkEdit";
            this.lnkEdit.Size = new System.Drawing.Size(110, 20);
            this.lnkEdit.TabIndex = 5;
            this.lnkEdit.Text = "(Edit Description)";
            this.lnkEdit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkEdit.Click += new System.EventHandler(this.lnkEdit_Click);
            // 
            // lblDescPrompt
            // 
            this.lblDescPrompt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescPrompt.Location = new System.Drawing.Point(305, 0);
            this.lblDescPrompt.Name = "lblDescPrompt";
            this.lblDescPrompt.Size = new System.Drawing.Size(85, 23);
            this.lblDescPrompt.TabIndex = 4;
            this.lblDescPrompt.Text = "Description: ";
            this.lblDescPrompt.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblDescPrompt.Visible = false;
            // 
            // _tabbedGroups
            // 
            this._tabbedGroups.AllowDrop = true;
            this._tabbedGroups.AtLeastOneLeaf = true;
            this._tabbedGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabbedGroups.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._tabbedGroups.Location = new System.Drawing.Point(0, 48);
            this._tabbedGroups.Name = "_tabbedGroups";
            this._tabbedGroups.ProminentLeaf = null;
            this._tabbedGroups.ResizeBarColor = System.Drawing.SystemColors.Control;
            this._tabbedGroups.Size = new System.Drawing.Size(724, 347);
            this._tabbedGroups.TabIndex = 11;
            this._tabbedGroups.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this._tabbedGroups_PageCloseRequest);
            // 
            // txtDescription
            // 
            this.txtDescription.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtDescription.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.txtDescription.FormattingEnabled = true;
            this.txtDescription.Location = new System.Drawing.Point(396, 3);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(309, 21);
            this.txtDescription.TabIndex = 6;
            this.txtDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDescription_KeyDown);
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // DetailWorkspace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabbedGroups);
            this.Controls.Add(this.panelDescription);
            this.Controls.Add(this.detailTop);
            this.Name = "DetailWorkspace";
            this.Size = new System.Drawing.Size(724, 395);
            this.panelDescription.ResumeLayout(false);
            this.panelDescription.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tabbedGroups)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace detailTop;
        private System.Windows.Forms.FlowLayoutPanel panelDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblDescPrompt;
        private System.Windows.Forms.Label lnkEdit;
        private LanraFen.Infrastructure.Library.UI.TabbedGroupsWorkspace _tabbedGroups;
        private System.Windows.Forms.ComboBox txtDescription;
    }
}
