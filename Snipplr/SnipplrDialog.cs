using System;
using System.Windows.Forms;

namespace LanraFen.Snipplr
{
    /// <summary>
    /// The Snipplr settings: the API key and how to reach the service (the default proxy, or a
    /// custom proxy server with optional credentials). ShowDialog answers OK when the user saves.
    /// </summary>
    public partial class SnipplrDialog : Form
    {
        public SnipplrDialog()
        {
            InitializeComponent();
            this.UpdateEnabled();
        }

        #region properties

        public string APIKey
        {
            get { return this.txtAPIKey.Text; }
            set { this.txtAPIKey.Text = value; }
        }

        /// <summary>
        /// True for the system's default proxy, false for the custom proxy server.
        /// </summary>
        public bool UseDefault
        {
            get { return this.rbDefault.Checked; }
            set
            {
                this.rbDefault.Checked = value;
                this.rbCustom.Checked = !value;
            }
        }

        /// <summary>
        /// The custom proxy server address, e.g. http://proxy:8080.
        /// </summary>
        public string ProxyServer
        {
            get { return this.txtProxyServer.Text; }
            set { this.txtProxyServer.Text = value; }
        }

        public bool UseCredentials
        {
            get { return this.chkCredentials.Checked; }
            set { this.chkCredentials.Checked = value; }
        }

        public string UserName
        {
            get { return this.txtUserName.Text; }
            set { this.txtUserName.Text = value; }
        }

        public string Password
        {
            get { return this.txtPassword.Text; }
            set { this.txtPassword.Text = value; }
        }

        public string Domain
        {
            get { return this.txtDomain.Text; }
            set { this.txtDomain.Text = value; }
        }

        #endregion

        #region private event handlers

        private void Option_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateEnabled();
        }

        #endregion

        #region private methods

        /// <summary>
        /// The proxy fields apply only to the custom proxy, the credentials only when used.
        /// </summary>
        private void UpdateEnabled()
        {
            bool custom = this.rbCustom.Checked;
            this.txtProxyServer.Enabled = custom;
            this.chkCredentials.Enabled = custom;
            bool credentials = custom && this.chkCredentials.Checked;
            this.txtUserName.Enabled = credentials;
            this.txtPassword.Enabled = credentials;
            this.txtDomain.Enabled = credentials;
        }

        #endregion
    }
}
