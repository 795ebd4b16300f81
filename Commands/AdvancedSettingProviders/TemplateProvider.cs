/*
 * Edits the export extension and the export template on a settings page. LoadConfig fills the two
 * text boxes from a SnipItConfig, and SaveConfig writes their text back unchanged with no checks;
 * WasChanged and HasErrors always return false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;


namespace LanraFen.Commands.AdvancedSettingProviders
{
    /// <summary>
    /// The "Export Template" settings page: the file extension and the template that the folder
    /// menu's Template Export writes for each snippet.
    /// </summary>
    public class TemplateProvider : UserControl, IAdvancedSettingsProvider
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox txtExtension;
        private Label label2;
        /// <summary>
        /// AcceptsReturn and AcceptsTab, set below, let Enter and Tab go into the template text
        /// instead of moving focus or pressing a form button.
        /// </summary>
        private TextBox txtTemplate;
        private Label lblPlaceholders;

        public TemplateProvider()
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
            this.label1 = new Label();
            this.txtExtension = new TextBox();
            this.label2 = new Label();
            this.txtTemplate = new TextBox();
            this.lblPlaceholders = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblPlaceholders);
            this.groupBox1.Controls.Add(this.txtTemplate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtExtension);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(447, 310);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Template Export";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(110, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "File Extension:";
            // 
            // txtExtension
            // 
            this.txtExtension.Location = new Point(150, 23);
            this.txtExtension.Name = "txtExtension";
            this.txtExtension.Size = new Size(100, 23);
            this.txtExtension.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(7, 56);
            this.label2.Name = "label2";
            this.label2.Size = new Size(75, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Template:";
            // 
            // txtTemplate
            // 
            this.txtTemplate.AcceptsReturn = true;
            this.txtTemplate.AcceptsTab = true;
            this.txtTemplate.Location = new Point(10, 75);
            this.txtTemplate.Multiline = true;
            this.txtTemplate.Name = "txtTemplate";
            this.txtTemplate.ScrollBars = ScrollBars.Both;
            this.txtTemplate.Size = new Size(427, 180);
            this.txtTemplate.TabIndex = 3;
            this.txtTemplate.WordWrap = false;
            // 
            // lblPlaceholders
            // 
            this.lblPlaceholders.Location = new Point(7, 260);
            this.lblPlaceholders.Name = "lblPlaceholders";
            this.lblPlaceholders.Size = new Size(430, 44);
            this.lblPlaceholders.TabIndex = 4;
            this.lblPlaceholders.Text = "Placeholders: [[Content]] [[Description]] [[Notes]] [[Tags]] [[ReferenceUrl]]";
            // 
            // TemplateProvider
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Verdana", 9.75F);
            this.Margin = new Padding(4);
            this.Name = "TemplateProvider";
            this.Size = new Size(464, 324);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void LoadConfig(SnipItConfig config)
        {
            // An unset extension shows the ".txt" that the export falls back to.
            this.txtExtension.Text = config.ExportExtension == null ? ".txt" : config.ExportExtension;
            // A null template shows as an empty box, so a load and save round trip stores an empty
            // string. Likewise, a null extension comes back as ".txt".
            this.txtTemplate.Text = config.ExportTemplate;
        }

        public void SaveConfig(SnipItConfig config)
        {
            config.ExportExtension = txtExtension.Text;
            config.ExportTemplate = txtTemplate.Text;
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
    }
}
