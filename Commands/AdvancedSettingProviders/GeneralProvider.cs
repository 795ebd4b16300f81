/*
 * Presents the general and clipboard-history options as a settings page. LoadConfig copies eight
 * values from a SnipItConfig into the checkboxes, the number box and the text box, and SaveConfig
 * copies the same eight back, one control per property. The page keeps no state apart from its
 * controls, so whatever they show when SaveConfig runs is what gets stored. GetControl gives the
 * host this same instance to embed, and WasChanged and HasErrors always report false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;


namespace LanraFen.Commands.AdvancedSettingProviders
{
    /// <summary>
    /// The "Other" settings page: the settings that the running program reads and that no other
    /// page or menu sets (queue preview, hot key typing, clipboard history, load warnings, error log).
    /// </summary>
    public class GeneralProvider : UserControl, IAdvancedSettingsProvider
    {
        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox chkHideQueuePreview;
        private CheckBox chkEncodeHotKeys;
        private CheckBox chkHideLoadWarnings;
        private CheckBox chkLogErrors;
        private GroupBox groupBox2;
        private CheckBox chkShowClipboardHistory;
        private CheckBox chkExcludeClipboardSearchResults;
        private Label label1;
        private NumericUpDown numClipboardHistoryLimit;
        private Label label2;
        private TextBox txtClipboardHistoryLocation;

        public GeneralProvider()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.chkHideQueuePreview = new CheckBox();
            this.chkEncodeHotKeys = new CheckBox();
            this.chkHideLoadWarnings = new CheckBox();
            this.chkLogErrors = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.chkShowClipboardHistory = new CheckBox();
            this.chkExcludeClipboardSearchResults = new CheckBox();
            this.label1 = new Label();
            this.numClipboardHistoryLimit = new NumericUpDown();
            this.label2 = new Label();
            this.txtClipboardHistoryLocation = new TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.numClipboardHistoryLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkLogErrors);
            this.groupBox1.Controls.Add(this.chkHideLoadWarnings);
            this.groupBox1.Controls.Add(this.chkEncodeHotKeys);
            this.groupBox1.Controls.Add(this.chkHideQueuePreview);
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(447, 130);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // chkHideQueuePreview
            // 
            this.chkHideQueuePreview.AutoSize = true;
            this.chkHideQueuePreview.Location = new Point(7, 23);
            this.chkHideQueuePreview.Name = "chkHideQueuePreview";
            this.chkHideQueuePreview.TabIndex = 0;
            this.chkHideQueuePreview.Text = "Hide the Queue Preview Window";
            this.chkHideQueuePreview.UseVisualStyleBackColor = true;
            // 
            // chkEncodeHotKeys
            // 
            this.chkEncodeHotKeys.AutoSize = true;
            this.chkEncodeHotKeys.Location = new Point(7, 48);
            this.chkEncodeHotKeys.Name = "chkEncodeHotKeys";
            this.chkEncodeHotKeys.TabIndex = 1;
            this.chkEncodeHotKeys.Text = "Type Hot Key Snippets as Keystrokes";
            this.chkEncodeHotKeys.UseVisualStyleBackColor = true;
            // 
            // chkHideLoadWarnings
            // 
            this.chkHideLoadWarnings.AutoSize = true;
            this.chkHideLoadWarnings.Location = new Point(7, 73);
            this.chkHideLoadWarnings.Name = "chkHideLoadWarnings";
            this.chkHideLoadWarnings.TabIndex = 2;
            this.chkHideLoadWarnings.Text = "Hide Warnings When Loading Snippets";
            this.chkHideLoadWarnings.UseVisualStyleBackColor = true;
            // 
            // chkLogErrors
            // 
            this.chkLogErrors.AutoSize = true;
            this.chkLogErrors.Location = new Point(7, 98);
            this.chkLogErrors.Name = "chkLogErrors";
            this.chkLogErrors.TabIndex = 3;
            this.chkLogErrors.Text = "Log Errors to a File";
            this.chkLogErrors.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtClipboardHistoryLocation);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.numClipboardHistoryLimit);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.chkExcludeClipboardSearchResults);
            this.groupBox2.Controls.Add(this.chkShowClipboardHistory);
            this.groupBox2.Location = new Point(3, 139);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(447, 150);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Clipboard History";
            // 
            // chkShowClipboardHistory
            // 
            this.chkShowClipboardHistory.AutoSize = true;
            this.chkShowClipboardHistory.Location = new Point(7, 23);
            this.chkShowClipboardHistory.Name = "chkShowClipboardHistory";
            this.chkShowClipboardHistory.TabIndex = 0;
            this.chkShowClipboardHistory.Text = "Show the Clipboard History";
            this.chkShowClipboardHistory.UseVisualStyleBackColor = true;
            // 
            // chkExcludeClipboardSearchResults
            // 
            this.chkExcludeClipboardSearchResults.AutoSize = true;
            this.chkExcludeClipboardSearchResults.Location = new Point(7, 48);
            this.chkExcludeClipboardSearchResults.Name = "chkExcludeClipboardSearchResults";
            this.chkExcludeClipboardSearchResults.TabIndex = 1;
            this.chkExcludeClipboardSearchResults.Text = "Leave the Clipboard History out of Search Results";
            this.chkExcludeClipboardSearchResults.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 80);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Number of Clippings to Keep:";
            // 
            // numClipboardHistoryLimit
            // 
            this.numClipboardHistoryLimit.Location = new Point(250, 77);
            this.numClipboardHistoryLimit.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numClipboardHistoryLimit.Name = "numClipboardHistoryLimit";
            this.numClipboardHistoryLimit.Size = new Size(80, 23);
            this.numClipboardHistoryLimit.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(7, 112);
            this.label2.Name = "label2";
            this.label2.TabIndex = 4;
            this.label2.Text = "Location:";
            // 
            // txtClipboardHistoryLocation
            // 
            this.txtClipboardHistoryLocation.Location = new Point(90, 109);
            this.txtClipboardHistoryLocation.Name = "txtClipboardHistoryLocation";
            this.txtClipboardHistoryLocation.Size = new Size(347, 23);
            this.txtClipboardHistoryLocation.TabIndex = 5;
            // 
            // GeneralProvider
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Verdana", 9.75F);
            this.Margin = new Padding(4);
            this.Name = "GeneralProvider";
            this.Size = new Size(464, 324);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.numClipboardHistoryLimit)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Should run before the page is shown, because SaveConfig writes every field
        /// unconditionally. Saving without a prior load stores the control defaults (false, 0,
        /// empty text).
        /// </summary>
        public void LoadConfig(SnipItConfig config)
        {
            this.chkHideQueuePreview.Checked = config.HideQueuePreview;
            this.chkEncodeHotKeys.Checked = config.EncodeHotKeys;
            this.chkHideLoadWarnings.Checked = config.HideLoadWarnings;
            this.chkLogErrors.Checked = config.LogErrors;
            this.chkShowClipboardHistory.Checked = config.ShowClipboardHistory;
            this.chkExcludeClipboardSearchResults.Checked = config.ExcludeClipboardSearchResults;
            // Minimum stays at its default of 0 and Maximum is 1000. NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside that range, so a stored limit of
            // 1500 or -1 makes this load fail before the location text is set.
            this.numClipboardHistoryLimit.Value = config.ClipboardHistoryLimit;
            this.txtClipboardHistoryLocation.Text = config.ClipboardHistoryLocation;
        }

        public void SaveConfig(SnipItConfig config)
        {
            config.HideQueuePreview = chkHideQueuePreview.Checked;
            config.EncodeHotKeys = chkEncodeHotKeys.Checked;
            config.HideLoadWarnings = chkHideLoadWarnings.Checked;
            config.LogErrors = chkLogErrors.Checked;
            config.ShowClipboardHistory = chkShowClipboardHistory.Checked;
            config.ExcludeClipboardSearchResults = chkExcludeClipboardSearchResults.Checked;
            // No decimal places are set, so the cast drops nothing.
            config.ClipboardHistoryLimit = (int)numClipboardHistoryLimit.Value;
            config.ClipboardHistoryLocation = txtClipboardHistoryLocation.Text;
        }

        public UserControl GetControl()
        {
            return this;
        }

        /// <summary>
        /// Always false, so the host gets no change signal from this page.
        /// </summary>
        public bool WasChanged
        {
            get
            {
                return false;
            }
        }

        public bool HasErrors
        {
            get
            {
                return false;
            }
        }
    }
}
