using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// The "Content" tab: the snippet's category and its body in a plain-text editor. The body is
    /// kept as plain text, which is what a FileVersion 2 snippet stores.
    /// </summary>
    [SmartPart]
    public partial class SnippetContent : UserControl, ISnippetContent
    {
        #region Private Variables

        private SnippetContentPresenter _presenter;
        private Snippet _SelectedSnippet;
        private Folder _SelectedFolder;
        private List<Category> _Categories = new List<Category>();
        private string _Category;
        private bool _UseSpaces;
        private int _NumSpaces = 4;
        /// <summary>
        /// True while the view fills its own controls, so those changes are not reported as edits.
        /// </summary>
        private bool _Loading;

        #endregion

        /// <summary>
        /// ObjectBuilder creates the presenter and injects it here; the setter links it back.
        /// </summary>
        [CreateNew]
        public SnippetContentPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public SnippetContent()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // OnViewReady sets Categories and the tab settings; they are applied here.
                _presenter.OnViewReady();
                SetupCategories();
                ConfigureSyntaxBox();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 55000);
            }
        }

        #region ISnippetContent Members

        public Snippet SelectedSnippet
        {
            get { return _SelectedSnippet; }
            set { _SelectedSnippet = value; }
        }

        public Folder SelectedFolder
        {
            get { return _SelectedFolder; }
            set { _SelectedFolder = value; }
        }

        /// <summary>
        /// Loads SelectedSnippet's category and body. A body from before FileVersion 2 is RTF and
        /// is shown as its plain text.
        /// </summary>
        public void ViewChanged()
        {
            Category = SelectedSnippet.Category;
            if (SelectedSnippet.FileVersion < 2)
                ContentRtf = SelectedSnippet.Content;
            else
                txtContent.Text = SelectedSnippet.Content;
            ConfigureSyntaxBox();
        }

        /// <summary>
        /// The body as plain text.
        /// </summary>
        public string ContentText
        {
            get { return txtContent.Text; }
            set { txtContent.Text = value; }
        }

        /// <summary>
        /// The body as it is saved into Snippet.Content. The editor holds plain text and a saved
        /// snippet is FileVersion 2, whose Content is plain text, so this is the editor's text.
        /// Setting it accepts RTF (from older snippets) and keeps its plain text.
        /// </summary>
        public string ContentRtf
        {
            get { return txtContent.Text; }
            set { txtContent.Text = RtfToText(value); }
        }

        /// <summary>
        /// The public name of the chosen category. It is remembered until the list is filled, so it
        /// can be set before the view is loaded.
        /// </summary>
        public string Category
        {
            get
            {
                if (cmbCategory.SelectedItem != null)
                    return cmbCategory.SelectedItem.ToString();
                return _Category;
            }
            set
            {
                _Category = value;
                _SelectCategory();
            }
        }

        /// <summary>
        /// Empties the editor and selects the default category, for a new snippet.
        /// </summary>
        public void ClearValues()
        {
            _Loading = true;
            try
            {
                _SelectedSnippet = null;
                txtContent.Clear();
                Category = _presenter.GetDefaultCategory();
                ConfigureSyntaxBox();
            }
            finally
            {
                _Loading = false;
            }
        }

        /// <summary>
        /// Fills the category list from Categories and selects the current category again.
        /// </summary>
        public void SetupCategories()
        {
            string current = Category;
            _Loading = true;
            try
            {
                cmbCategory.Items.Clear();
                foreach (Category category in _Categories)
                    cmbCategory.Items.Add(category.PublicName);
                _Category = current;
                _SelectCategory();
            }
            finally
            {
                _Loading = false;
            }
        }

        public List<Category> Categories
        {
            get { return _Categories; }
            set { _Categories = value; }
        }

        /// <summary>
        /// Disabled means read-only: the text can still be selected and copied.
        /// </summary>
        public new bool Enabled
        {
            set
            {
                txtContent.ReadOnly = !value;
                cmbCategory.Enabled = value;
            }
        }

        public bool UseSpaces
        {
            get { return _UseSpaces; }
            set { _UseSpaces = value; }
        }

        public int NumSpaces
        {
            get { return _NumSpaces; }
            set { _NumSpaces = value; }
        }

        /// <summary>
        /// Applies the editor settings: the tab width (NumSpaces characters). The Tab key itself is
        /// handled in txtContent_KeyDown.
        /// </summary>
        public void ConfigureSyntaxBox()
        {
            int spaces = NumSpaces > 0 ? NumSpaces : 4;
            int charWidth = TextRenderer.MeasureText("0000000000", txtContent.Font).Width / 10;
            int[] tabs = new int[32];
            for (int i = 0; i < tabs.Length; i++)
                tabs[i] = (i + 1) * spaces * charWidth;
            txtContent.SelectionTabs = tabs;
        }

        #endregion

        /// <summary>
        /// The plain text of RTF (older snippets keep their content and notes as RTF); other text
        /// stays as it is. SnippetDetails reads its notes through it too.
        /// </summary>
        internal static string RtfToText(string text)
        {
            if (text == null || !text.StartsWith(@"{\rtf"))
                return text;
            using (RichTextBox converter = new RichTextBox())
            {
                converter.Rtf = text;
                return converter.Text;
            }
        }

        #region Private Functions

        /// <summary>
        /// Selects _Category's category in the list, or the default category when there is none.
        /// </summary>
        private void _SelectCategory()
        {
            bool loading = _Loading;
            _Loading = true;
            try
            {
                // A public or internal name (a Snipplr language id) selects its category; an
                // unknown one shows as the default one.
                int index = cmbCategory.Items.IndexOf(_presenter.GetCategory(_Category).PublicName);
                cmbCategory.SelectedIndex = index;
            }
            finally
            {
                _Loading = loading;
            }
        }

        private void txtContent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_Loading)
                    _presenter.DetailsChanged();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 55001);
            }
        }

        private void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_Loading)
                {
                    _Category = Category;
                    _presenter.DetailsChanged();
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 55002);
            }
        }

        /// <summary>
        /// Ctrl+S saves; Tab inserts NumSpaces spaces when UseSpaces is set.
        /// </summary>
        private void txtContent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
                {
                    e.SuppressKeyPress = true;
                    _presenter.SaveSnippet();
                }
                else if (e.KeyCode == Keys.Tab && e.Modifiers == Keys.None && UseSpaces && !txtContent.ReadOnly)
                {
                    e.SuppressKeyPress = true;
                    txtContent.SelectedText = new string(' ', NumSpaces > 0 ? NumSpaces : 4);
                }
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 55003);
            }
        }

        #endregion
    }
}
