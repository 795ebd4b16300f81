/*
 * A WinForms panel for choosing between tabs and spaces, which copies those choices to and from a
 * SnipItConfig. LoadConfig fills the checkbox and spinner, and SaveConfig writes them back. The
 * checkbox keeps the spinner enabled only while spaces are chosen. WasChanged and HasErrors always
 * report false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;


namespace LanraFen.DetailUI.AdvancedSettingProviders
{
    public class ExplorerProvider : UserControl, IAdvancedSettingsProvider
    {
        private IContainer components;
        private GroupBox groupBox2;
        private CheckBox chkSpaces;
        private Label label1;
        private NumericUpDown numSpaces;

        public ExplorerProvider()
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
            this.groupBox2 = new GroupBox();
            this.chkSpaces = new CheckBox();
            this.label1 = new Label();
            this.numSpaces = new NumericUpDown();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.numSpaces)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numSpaces);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.chkSpaces);
            this.groupBox2.Location = new Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(447, 80);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tab Settings";
            // 
            // chkSpaces
            // 
            this.chkSpaces.AutoSize = true;
            this.chkSpaces.Location = new Point(7, 23);
            this.chkSpaces.Name = "chkSpaces";
            this.chkSpaces.Size = new Size(214, 20);
            this.chkSpaces.TabIndex = 0;
            this.chkSpaces.Text = "Use Spaces Instead of Tabs";
            this.chkSpaces.UseVisualStyleBackColor = true;
            this.chkSpaces.CheckedChanged += new EventHandler(this.chkSpaces_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 50);
            this.label1.Name = "label1";
            this.label1.Size = new Size(190, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Number of Spaces Per Tab:";
            // 
            // numSpaces
            // 
            this.numSpaces.Location = new Point(203, 47);
            this.numSpaces.Name = "numSpaces";
            this.numSpaces.Size = new Size(120, 23);
            this.numSpaces.TabIndex = 2;
            this.numSpaces.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // ExplorerProvider
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Font = new Font("Verdana", 9.75F);
            this.Margin = new Padding(4);
            this.Name = "ExplorerProvider";
            this.Size = new Size(464, 324);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.numSpaces)).EndInit();
            this.ResumeLayout(false);
        }

        public void LoadConfig(SnipItConfig config)
        {
            this.chkSpaces.Checked = config.UseSpaces;
            // Set here too, because assigning an unchanged Checked value raises no CheckedChanged.
            numSpaces.Enabled = chkSpaces.Checked;
            // A count of zero or less keeps the designer default of 5, while a count above the
            // spinner's default maximum of 100 throws.
            if (config.NumSpacesPerTab > 0)
            {
                numSpaces.Value = config.NumSpacesPerTab;
            }
            
        }

        public void SaveConfig(SnipItConfig config)
        {
            config.UseSpaces = chkSpaces.Checked;
            // The decimal value is cast to int.
            config.NumSpacesPerTab = (int)numSpaces.Value;
        }

        public UserControl GetControl()
        {
            return this;
        }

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

        private void chkSpaces_CheckedChanged(object sender, EventArgs e)
        {
            numSpaces.Enabled = chkSpaces.Checked;
        }
    }
}
