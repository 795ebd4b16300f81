/*
 * Shows the version and licence message taken from a LicenseMgr built from the configured key, and
 * puts that key in an editable box. OK copies the edited text into the configuration object and
 * closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;
using LanraFen.Infrastructure.Library.Services;

namespace LanraFen.UI.Dialogs
{
    /// <summary>
    /// Shows the product, its version and the licence state, and takes a licence key. OK writes
    /// the key into the configuration (the caller checks and saves it); Cancel leaves it.
    /// </summary>
    public class AboutBox : Form
    {
        #region Fields
        private SnipItConfig _Config;
        private Label lblProduct;
        private Label lblVersion;
        private Label lblLicense;
        private Label lblKey;
        private TextBox txtKey;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructors
        public AboutBox(SnipItConfig config)
        {
            _Config = config;
            // Must run before the lines below, because the labels and the text box are null until
            // it creates them.
            InitializeComponent();

            LicenseMgr license = new LicenseMgr(config.LicenseKey);
            lblVersion.Text = string.Format("Version {0}.{1}", license.MajorVersion, license.MinorVersion);
            lblLicense.Text = license.GetMessage();
            txtKey.Text = config.LicenseKey;
        }
        #endregion

        #region Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text is stored exactly as typed, even if empty; nothing here checks it.
            _Config.LicenseKey = txtKey.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.lblLicense = new Label();
            this.lblKey = new Label();
            this.txtKey = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblProduct.AutoSize = true;
            this.lblProduct.Font = new Font("Verdana", 12F, FontStyle.Bold);
            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Text = "LanraFen";

            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(14, 42);
            this.lblVersion.Name = "lblVersion";

            this.lblLicense.Location = new Point(14, 66);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new Size(340, 32);

            this.lblKey.AutoSize = true;
            this.lblKey.Location = new Point(14, 104);
            this.lblKey.Name = "lblKey";
            this.lblKey.Text = "License Key:";

            this.txtKey.Location = new Point(14, 122);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new Size(340, 20);
            this.txtKey.TabIndex = 0;

            this.btnOK.Location = new Point(198, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(279, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(368, 192);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About LanraFen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
