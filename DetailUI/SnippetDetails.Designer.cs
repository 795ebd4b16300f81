namespace LanraFen.DetailUI
{
    partial class SnippetDetails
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
            this.lblReferenceUrl = new System.Windows.Forms.Label();
            this.txtReferenceUrl = new System.Windows.Forms.TextBox();
            this.lblTags = new System.Windows.Forms.Label();
            this.txtTags = new System.Windows.Forms.TextBox();
            this.lblHotKey = new System.Windows.Forms.Label();
            this.txtHotKey = new System.Windows.Forms.TextBox();
            this.btnClearHotKey = new System.Windows.Forms.Button();
            this.chkDisableAutoComments = new System.Windows.Forms.CheckBox();
            this.lblNotes = new System.Windows.Forms.Label();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblReferenceUrl
            // 
            this.lblReferenceUrl.Location = new System.Drawing.Point(6, 9);
            this.lblReferenceUrl.Name = "lblReferenceUrl";
            this.lblReferenceUrl.Size = new System.Drawing.Size(100, 20);
            this.lblReferenceUrl.TabIndex = 0;
            this.lblReferenceUrl.Text = "Reference URL:";
            // 
            // txtReferenceUrl
            // 
            this.txtReferenceUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReferenceUrl.Location = new System.Drawing.Point(112, 6);
            this.txtReferenceUrl.Name = "txtReferenceUrl";
            this.txtReferenceUrl.Size = new System.Drawing.Size(600, 21);
            this.txtReferenceUrl.TabIndex = 1;
            this.txtReferenceUrl.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // lblTags
            // 
            this.lblTags.Location = new System.Drawing.Point(6, 36);
            this.lblTags.Name = "lblTags";
            this.lblTags.Size = new System.Drawing.Size(100, 20);
            this.lblTags.TabIndex = 2;
            this.lblTags.Text = "Tags:";
            // 
            // txtTags
            // 
            this.txtTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTags.Location = new System.Drawing.Point(112, 33);
            this.txtTags.Name = "txtTags";
            this.txtTags.Size = new System.Drawing.Size(600, 21);
            this.txtTags.TabIndex = 3;
            this.txtTags.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // lblHotKey
            // 
            this.lblHotKey.Location = new System.Drawing.Point(6, 63);
            this.lblHotKey.Name = "lblHotKey";
            this.lblHotKey.Size = new System.Drawing.Size(100, 20);
            this.lblHotKey.TabIndex = 4;
            this.lblHotKey.Text = "Hot Key:";
            // 
            // txtHotKey
            // 
            this.txtHotKey.Location = new System.Drawing.Point(112, 60);
            this.txtHotKey.Name = "txtHotKey";
            this.txtHotKey.ShortcutsEnabled = false;
            this.txtHotKey.Size = new System.Drawing.Size(220, 21);
            this.txtHotKey.TabIndex = 5;
            this.txtHotKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHotKey_KeyDown);
            // 
            // btnClearHotKey
            // 
            this.btnClearHotKey.Location = new System.Drawing.Point(338, 59);
            this.btnClearHotKey.Name = "btnClearHotKey";
            this.btnClearHotKey.Size = new System.Drawing.Size(60, 23);
            this.btnClearHotKey.TabIndex = 6;
            this.btnClearHotKey.Text = "Clear";
            this.btnClearHotKey.UseVisualStyleBackColor = true;
            this.btnClearHotKey.Click += new System.EventHandler(this.btnClearHotKey_Click);
            // 
            // chkDisableAutoComments
            // 
            this.chkDisableAutoComments.AutoSize = true;
            this.chkDisableAutoComments.Location = new System.Drawing.Point(112, 88);
            this.chkDisableAutoComments.Name = "chkDisableAutoComments";
            this.chkDisableAutoComments.Size = new System.Drawing.Size(160, 17);
            this.chkDisableAutoComments.TabIndex = 7;
            this.chkDisableAutoComments.Text = "Disable auto comments";
            this.chkDisableAutoComments.UseVisualStyleBackColor = true;
            this.chkDisableAutoComments.CheckedChanged += new System.EventHandler(this.Field_Changed);
            // 
            // lblNotes
            // 
            this.lblNotes.Location = new System.Drawing.Point(6, 115);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(100, 20);
            this.lblNotes.TabIndex = 8;
            this.lblNotes.Text = "Notes:";
            // 
            // txtNotes
            // 
            this.txtNotes.AcceptsReturn = true;
            this.txtNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNotes.Location = new System.Drawing.Point(112, 112);
            this.txtNotes.Multiline = true;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNotes.Size = new System.Drawing.Size(600, 226);
            this.txtNotes.TabIndex = 9;
            this.txtNotes.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // SnippetDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.lblNotes);
            this.Controls.Add(this.chkDisableAutoComments);
            this.Controls.Add(this.btnClearHotKey);
            this.Controls.Add(this.txtHotKey);
            this.Controls.Add(this.lblHotKey);
            this.Controls.Add(this.txtTags);
            this.Controls.Add(this.lblTags);
            this.Controls.Add(this.txtReferenceUrl);
            this.Controls.Add(this.lblReferenceUrl);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SnippetDetails";
            this.Size = new System.Drawing.Size(724, 347);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReferenceUrl;
        private System.Windows.Forms.TextBox txtReferenceUrl;
        private System.Windows.Forms.Label lblTags;
        private System.Windows.Forms.TextBox txtTags;
        private System.Windows.Forms.Label lblHotKey;
        private System.Windows.Forms.TextBox txtHotKey;
        private System.Windows.Forms.Button btnClearHotKey;
        private System.Windows.Forms.CheckBox chkDisableAutoComments;
        private System.Windows.Forms.Label lblNotes;
        private System.Windows.Forms.TextBox txtNotes;
    }
}
