/*
 * Builds one tab per settings provider, in the order the provider service returns its keys, with
 * each provider's control filling its tab. Providers are loaded when the form is first shown, not
 * when it is built. OK either saves every page or, if any page reports errors, keeps the dialog
 * open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;

namespace LanraFen.UI.Dialogs
{
    /// <summary>
    /// The Advanced Options dialog: one page per registered settings provider. The pages load
    /// from the configuration when the dialog opens; OK is refused while a page has errors,
    /// otherwise every page saves into the configuration (the caller saves it to disk).
    /// </summary>
    public class AdvancedBox : Form
    {
        #region Fields
        private SnipItConfig _Config;
        /// <summary>
        /// Kept parallel to the tabs: index i here is tab i, which _Accept relies on when it
        /// selects the page that has errors.
        /// </summary>
        private List<IAdvancedSettingsProvider> _Providers = new List<IAdvancedSettingsProvider>();
        private TabControl tabPages;
        private Label lblErrors;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructors
        public AdvancedBox(SnipItConfig config, IAdvancedSettingsProviderService providers)
        {
            _Config = config;
            InitializeComponent();

            foreach (string key in providers.GetKeys())
            {
                IAdvancedSettingsProvider provider = providers.GetProvider(key);
                UserControl control = provider.GetControl();
                control.Dock = DockStyle.Fill;
                TabPage page = new TabPage(key);
                page.Controls.Add(control);
                tabPages.TabPages.Add(page);
                _Providers.Add(provider);
            }
        }
        #endregion

        #region Methods
        protected override void OnLoad(EventArgs e)
        {
            foreach (IAdvancedSettingsProvider provider in _Providers)
            {
                // Loads before base.OnLoad so that handlers of the Load event already see the
                // configured values.
                provider.LoadConfig(_Config);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Saves every page and returns true, or returns false (saving nothing) while a page has
        /// errors, after showing that page.
        /// </summary>
        private bool _Accept()
        {
            // Checks every page before saving any, so a refusal leaves the configuration
            // untouched. The loop stops at the first page with errors: if pages 0 and 2 both have
            // errors, page 0 is shown.
            for (int i = 0; i < _Providers.Count; i++)
            {
                if (_Providers[i].HasErrors)
                {
                    tabPages.SelectedIndex = i;
                    lblErrors.Text = string.Format("Please correct the settings on the \"{0}\" page.", tabPages.TabPages[i].Text);
                    return false;
                }
            }
            foreach (IAdvancedSettingsProvider provider in _Providers)
            {
                provider.SaveConfig(_Config);
            }
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open with the error text showing. Cancel closes with
            // DialogResult.Cancel and never saves.
            if (_Accept())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.tabPages = new TabControl();
            this.lblErrors = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.tabPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabPages.Location = new Point(8, 8);
            this.tabPages.Name = "tabPages";
            this.tabPages.Size = new Size(484, 360);
            this.tabPages.TabIndex = 0;

            this.lblErrors.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblErrors.ForeColor = Color.DarkRed;
            this.lblErrors.Location = new Point(8, 378);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new Size(316, 23);

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(336, 376);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(417, 376);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(500, 408);
            this.Controls.Add(this.tabPages);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "AdvancedBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Advanced Options";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
