/*
 * A fixed-size form holding a message, a check box and an OK button. Because OK carries
 * DialogResult.OK and is the accept button, clicking it or pressing Enter closes the dialog when
 * it is shown with ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanraFen.FileProvider.Dialogs
{
    /// <summary>
    /// Tells the user that some snippet collections, snippets or hotkeys could not be loaded, with
    /// a choice not to be warned again (HideWarning).
    /// </summary>
    public class WarningDialog : Form
    {
        private Label lblMessage;
        private CheckBox chkHideWarning;
        private Button btnOK;

        public WarningDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the user asked not to see load warnings again.
        /// </summary>
        public bool HideWarning
        {
            // Nothing is stored: the value is read from the check box each time it is asked for.
            get { return chkHideWarning.Checked; }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.chkHideWarning = new CheckBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(360, 70);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Some snippet collections, snippets or hot keys could not be loaded. A collection folder may have been moved or deleted, or a snippet file may be damaged.";
            // 
            // chkHideWarning
            // 
            this.chkHideWarning.AutoSize = true;
            this.chkHideWarning.Location = new Point(12, 92);
            this.chkHideWarning.Name = "chkHideWarning";
            this.chkHideWarning.TabIndex = 1;
            this.chkHideWarning.Text = "Don't show this warning again";
            this.chkHideWarning.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(297, 118);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // WarningDialog
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(384, 153);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.chkHideWarning);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WarningDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LanraFen - Load Warning";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
