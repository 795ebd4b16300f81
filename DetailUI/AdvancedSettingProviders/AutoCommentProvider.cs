/*
 * Edits the automatic-comment settings on a settings page: four checkboxes choose which comments
 * are added, and two text boxes hold the ID and date-time format strings. LoadConfig copies the
 * six SnipItConfig values into the controls, and SaveConfig copies them back one for one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Services.Interface;


namespace LanraFen.DetailUI.AdvancedSettingProviders
{
    /// <summary>
    /// The "Automatic Comments" settings page: which comments are added when a snippet is used
    /// (the same four flags as the Options > Auto Comments menu) and the ID and date formats.
    /// </summary>
    public class AutoCommentProvider : UserControl, IAdvancedSettingsProvider
    {
        private IContainer components;
        private GroupBox groupComments;
        private CheckBox chkID;
        private CheckBox chkReferenceUrl;
        private CheckBox chkUser;
        private CheckBox chkDate;
        private GroupBox groupFormats;
        private Label lblIDFormat;
        private TextBox txtIDFormat;
        private Label lblDateFormat;
        private TextBox txtDateFormat;

        public AutoCommentProvider()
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
            this.groupComments = new GroupBox();
            this.chkID = new CheckBox();
            this.chkReferenceUrl = new CheckBox();
            this.chkUser = new CheckBox();
            this.chkDate = new CheckBox();
            this.groupFormats = new GroupBox();
            this.lblIDFormat = new Label();
            this.txtIDFormat = new TextBox();
            this.lblDateFormat = new Label();
            this.txtDateFormat = new TextBox();
            this.groupComments.SuspendLayout();
            this.groupFormats.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupComments
            // 
            this.groupComments.Controls.Add(this.chkID);
            this.groupComments.Controls.Add(this.chkReferenceUrl);
            this.groupComments.Controls.Add(this.chkUser);
            this.groupComments.Controls.Add(this.chkDate);
            this.groupComments.Location = new Point(3, 3);
            this.groupComments.Name = "groupComments";
            this.groupComments.Size = new Size(447, 130);
            this.groupComments.TabIndex = 0;
            this.groupComments.TabStop = false;
            this.groupComments.Text = "Comments Added When a Snippet Is Used";
            // 
            // chkID
            // 
            this.chkID.AutoSize = true;
            this.chkID.Location = new Point(7, 23);
            this.chkID.Name = "chkID";
            this.chkID.TabIndex = 0;
            this.chkID.Text = "Snippet ID (Guid)";
            this.chkID.UseVisualStyleBackColor = true;
            // 
            // chkReferenceUrl
            // 
            this.chkReferenceUrl.AutoSize = true;
            this.chkReferenceUrl.Location = new Point(7, 49);
            this.chkReferenceUrl.Name = "chkReferenceUrl";
            this.chkReferenceUrl.TabIndex = 1;
            this.chkReferenceUrl.Text = "Reference Url";
            this.chkReferenceUrl.UseVisualStyleBackColor = true;
            // 
            // chkUser
            // 
            this.chkUser.AutoSize = true;
            this.chkUser.Location = new Point(7, 75);
            this.chkUser.Name = "chkUser";
            this.chkUser.TabIndex = 2;
            this.chkUser.Text = "User";
            this.chkUser.UseVisualStyleBackColor = true;
            // 
            // chkDate
            // 
            this.chkDate.AutoSize = true;
            this.chkDate.Location = new Point(7, 101);
            this.chkDate.Name = "chkDate";
            this.chkDate.TabIndex = 3;
            this.chkDate.Text = "Date Time";
            this.chkDate.UseVisualStyleBackColor = true;
            // 
            // groupFormats
            // 
            this.groupFormats.Controls.Add(this.lblIDFormat);
            this.groupFormats.Controls.Add(this.txtIDFormat);
            this.groupFormats.Controls.Add(this.lblDateFormat);
            this.groupFormats.Controls.Add(this.txtDateFormat);
            this.groupFormats.Location = new Point(3, 139);
            this.groupFormats.Name = "groupFormats";
            this.groupFormats.Size = new Size(447, 84);
            this.groupFormats.TabIndex = 1;
            this.groupFormats.TabStop = false;
            this.groupFormats.Text = "Formats";
            // 
            // lblIDFormat
            // 
            this.lblIDFormat.AutoSize = true;
            this.lblIDFormat.Location = new Point(7, 25);
            this.lblIDFormat.Name = "lblIDFormat";
            this.lblIDFormat.TabIndex = 0;
            this.lblIDFormat.Text = "Snippet ID Format:";
            // 
            // txtIDFormat
            // 
            this.txtIDFormat.Location = new Point(203, 22);
            this.txtIDFormat.Name = "txtIDFormat";
            this.txtIDFormat.Size = new Size(230, 23);
            this.txtIDFormat.TabIndex = 1;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.AutoSize = true;
            this.lblDateFormat.Location = new Point(7, 54);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.TabIndex = 2;
            this.lblDateFormat.Text = "Date Time Format:";
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Location = new Point(203, 51);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new Size(230, 23);
            this.txtDateFormat.TabIndex = 3;
            // 
            // AutoCommentProvider
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupComments);
            this.Controls.Add(this.groupFormats);
            this.Font = new Font("Verdana", 9.75F);
            this.Margin = new Padding(4);
            this.Name = "AutoCommentProvider";
            this.Size = new Size(464, 324);
            this.groupComments.ResumeLayout(false);
            this.groupComments.PerformLayout();
            this.groupFormats.ResumeLayout(false);
            this.groupFormats.PerformLayout();
            this.ResumeLayout(false);
        }

        public void LoadConfig(SnipItConfig config)
        {
            chkID.Checked = config.AutoCommentID;
            chkReferenceUrl.Checked = config.AutoCommentReferenceUrl;
            // The User box maps to AutoCommentUserID.
            chkUser.Checked = config.AutoCommentUserID;
            chkDate.Checked = config.AutoCommentDate;
            txtIDFormat.Text = config.AutoCommentIDFormatString;
            txtDateFormat.Text = config.AutoCommentDateFormatString;
        }

        public void SaveConfig(SnipItConfig config)
        {
            config.AutoCommentID = chkID.Checked;
            config.AutoCommentReferenceUrl = chkReferenceUrl.Checked;
            config.AutoCommentUserID = chkUser.Checked;
            config.AutoCommentDate = chkDate.Checked;
            // The format strings are stored exactly as typed. Nothing here checks them, and
            // HasErrors always returns false, so a malformed format is not caught on this page.
            config.AutoCommentIDFormatString = txtIDFormat.Text;
            config.AutoCommentDateFormatString = txtDateFormat.Text;
        }

        /// <summary>
        /// Returns this instance, so the host embeds the same control whose fields LoadConfig and
        /// SaveConfig use.
        /// </summary>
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
