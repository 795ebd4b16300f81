/*
 * LoadConfig copies the categories from the injected ICategoryUtil into a five-column grid. The
 * default combo is rebuilt from the grid's public names whenever a cell changes or the user
 * deletes a row. SaveConfig writes the grid back through UpdateCategories, but only after an edit.
 * HasErrors checks the same rows that SaveConfig would write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;

namespace LanraFen.Services.File.Controls
{
    /// <summary>
    /// The "Categories" settings page: edits the category list (names, syntax file, comment
    /// markers) and the default category.
    /// </summary>
    public class CategoriesProvider : UserControl, IAdvancedSettingsProvider
    {
        private ICategoryUtil _CategoryUtil;
        /// <summary>
        /// Set by user edits to the grid or the default combo, and cleared at the end of
        /// LoadConfig.
        /// </summary>
        private bool _WasChanged;
        /// <summary>
        /// True only while LoadConfig runs, so the change handlers ignore the edits it makes
        /// itself.
        /// </summary>
        private bool _Loading;

        private GroupBox groupBox1;
        private DataGridView gridCategories;
        private Label label1;
        private ComboBox cboDefault;

        [InjectionConstructor]
        public CategoriesProvider([ServiceDependency] ICategoryUtil categoryUtil)
        {
            _CategoryUtil = categoryUtil;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.gridCategories = new DataGridView();
            this.label1 = new Label();
            this.cboDefault = new ComboBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCategories)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gridCategories);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cboDefault);
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(447, 310);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Categories";
            // 
            // gridCategories
            // 
            this.gridCategories.AllowUserToAddRows = true;
            this.gridCategories.AllowUserToDeleteRows = true;
            this.gridCategories.Columns.Add("PublicName", "Name");
            this.gridCategories.Columns.Add("InternalName", "Internal Name");
            this.gridCategories.Columns.Add("SyntaxFile", "Syntax File");
            this.gridCategories.Columns.Add("LineComment", "Comment");
            this.gridCategories.Columns.Add("LineCommentEnd", "Comment End");
            this.gridCategories.Location = new Point(7, 22);
            this.gridCategories.Name = "gridCategories";
            this.gridCategories.RowHeadersVisible = false;
            this.gridCategories.Size = new Size(433, 240);
            this.gridCategories.TabIndex = 0;
            this.gridCategories.CellValueChanged += new DataGridViewCellEventHandler(this.gridCategories_Changed);
            this.gridCategories.UserDeletedRow += new DataGridViewRowEventHandler(this.gridCategories_RowDeleted);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 275);
            this.label1.Name = "label1";
            this.label1.TabIndex = 1;
            this.label1.Text = "Default Category:";
            // 
            // cboDefault
            // 
            this.cboDefault.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDefault.Location = new Point(160, 272);
            this.cboDefault.Name = "cboDefault";
            this.cboDefault.Size = new Size(200, 23);
            this.cboDefault.TabIndex = 2;
            this.cboDefault.SelectedIndexChanged += new EventHandler(this.cboDefault_SelectedIndexChanged);
            // 
            // CategoriesProvider
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Verdana", 9.75F);
            this.Margin = new Padding(4);
            this.Name = "CategoriesProvider";
            this.Size = new Size(464, 324);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCategories)).EndInit();
            this.ResumeLayout(false);
        }

        public void LoadConfig(SnipItConfig config)
        {
            _Loading = true;
            try
            {
                gridCategories.Rows.Clear();
                foreach (Category category in _CategoryUtil.GetCategories())
                {
                    // The column order here must match the indexes _ReadCategories reads: 0 public
                    // name, 1 internal name, 2 syntax file, 3 comment, 4 comment end.
                    gridCategories.Rows.Add(category.PublicName, category.InternalName, category.SyntaxFile, category.LineComment, category.LineCommentEnd);
                }
                // Must run after the rows are added, because the combo is built from the grid
                // contents.
                _FillDefaults();
                Category defaultCategory = _CategoryUtil.GetDefaultCategory();
                if (defaultCategory != null)
                    cboDefault.SelectedItem = defaultCategory.PublicName;
                // Cleared last, so a fresh load always reports WasChanged as false.
                _WasChanged = false;
            }
            finally
            {
                _Loading = false;
            }
        }

        /// <summary>
        /// Saves the edited list as the user's categories and the chosen default (the dialog saves
        /// only pages without errors).
        /// </summary>
        public void SaveConfig(SnipItConfig config)
        {
            // The default is written whenever one is selected, even if the categories were not
            // rewritten.
            if (_WasChanged)
                _CategoryUtil.UpdateCategories(_ReadCategories());
            if (cboDefault.SelectedItem != null)
                config.DefaultCategory = (string)cboDefault.SelectedItem;
        }

        public UserControl GetControl()
        {
            return this;
        }

        public bool WasChanged
        {
            get { return _WasChanged; }
        }

        /// <summary>
        /// Every category needs a name and an internal name, and names must be unique.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Names are compared after trimming and case-sensitively: "SQL " and "SQL" clash,
                // but "SQL" and "sql" do not.
                List<string> names = new List<string>();
                foreach (Category category in _ReadCategories())
                {
                    if (string.IsNullOrEmpty(category.PublicName) || string.IsNullOrEmpty(category.InternalName) || names.Contains(category.PublicName))
                        return true;
                    names.Add(category.PublicName);
                }
                return false;
            }
        }

        private List<Category> _ReadCategories()
        {
            List<Category> categories = new List<Category>();
            foreach (DataGridViewRow row in gridCategories.Rows)
            {
                // Skips the grid's blank placeholder row for new entries.
                if (row.IsNewRow)
                    continue;
                // The arguments are passed as cells 1, 0, 2, 3, 4, not in grid column order.
                categories.Add(new Category(_Cell(row, 1), _Cell(row, 0), _Cell(row, 2), _Cell(row, 3), _Cell(row, 4)));
            }
            return categories;
        }

        private static string _Cell(DataGridViewRow row, int index)
        {
            object value = row.Cells[index].Value;
            string text = value == null ? null : value.ToString().Trim();
            // Empty or whitespace-only cells become null: "  " gives null and " C " gives "C".
            return string.IsNullOrEmpty(text) ? null : text;
        }

        private void _FillDefaults()
        {
            // Saved before clearing, because Items.Clear drops the selection.
            object selected = cboDefault.SelectedItem;
            cboDefault.Items.Clear();
            foreach (Category category in _ReadCategories())
            {
                // Leaves out unnamed rows and repeats, so each public name appears once.
                if (!string.IsNullOrEmpty(category.PublicName) && !cboDefault.Items.Contains(category.PublicName))
                    cboDefault.Items.Add(category.PublicName);
            }
            // If the chosen name was renamed or deleted, the combo is left with no selection, and
            // SaveConfig then keeps the config's existing default.
            if (selected != null && cboDefault.Items.Contains(selected))
                cboDefault.SelectedItem = selected;
        }

        private void gridCategories_Changed(object sender, DataGridViewCellEventArgs e)
        {
            if (_Loading)
                return;
            _WasChanged = true;
            _FillDefaults();
        }

        private void gridCategories_RowDeleted(object sender, DataGridViewRowEventArgs e)
        {
            // No _Loading check is needed, because UserDeletedRow fires only for deletions the
            // user makes.
            _WasChanged = true;
            _FillDefaults();
        }

        private void cboDefault_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_Loading)
                _WasChanged = true;
        }
    }
}
