using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    /// <summary>
    /// The "Details" tab: reference URL, notes, tags, the snippet's hotkey and the switch that
    /// turns off automatic comments.
    /// </summary>
    [SmartPart]
    public partial class SnippetDetails : UserControl, ISnippetDetails
    {
        #region Private Variables

        private SnippetDetailsPresenter _presenter;
        private Snippet _SelectedSnippet;
        private Keys _HotKeyKey = Keys.None;
        private LanraFen.Services.Interface.ModifierKeys _HotKeyModifiers = LanraFen.Services.Interface.ModifierKeys.None;
        /// <summary>
        /// False for snippets that cannot be mapped to a hotkey; HotKeySetting is then null.
        /// </summary>
        private bool _HotKeyAllowed = true;
        private bool _Enabled = true;
        /// <summary>
        /// True while the view fills its own controls, so those changes are not reported as edits.
        /// </summary>
        private bool _Loading;

        #endregion

        /// <summary>
        /// ObjectBuilder creates the presenter and injects it here; the setter links it back.
        /// </summary>
        [CreateNew]
        public SnippetDetailsPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public SnippetDetails()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 56000);
            }
        }

        #region ISnippetDetails Members

        public Snippet SelectedSnippet
        {
            get { return _SelectedSnippet; }
            set { _SelectedSnippet = value; }
        }

        /// <summary>
        /// Loads SelectedSnippet's details. HotKeySetting is set by the presenter beforehand; the
        /// hotkey box is usable only when the snippet can be mapped to a hotkey.
        /// </summary>
        public void ViewChanged()
        {
            Snippet snippet = SelectedSnippet;
            ReferenceUrl = snippet.ReferenceUrl;
            Notes = snippet.Notes;
            Tags = snippet.TagString;
            DisableAutoComments = snippet.DisableAutoComments;
            _HotKeyAllowed = snippet.CanMapToHotKey();
            _UpdateHotKeyBox();
        }

        public string ReferenceUrl
        {
            get { return txtReferenceUrl.Text; }
            set { txtReferenceUrl.Text = value; }
        }

        /// <summary>
        /// The notes as they are saved: plain text. Notes in RTF (older snippets) are shown as their
        /// plain text.
        /// </summary>
        public string Notes
        {
            get { return txtNotes.Text; }
            set { txtNotes.Text = SnippetContent.RtfToText(value); }
        }

        public string NotesText
        {
            get { return txtNotes.Text; }
            set { txtNotes.Text = value; }
        }

        /// <summary>
        /// The tags as one string; the controller splits it on commas, spaces, semicolons and new
        /// lines.
        /// </summary>
        public string Tags
        {
            get { return txtTags.Text; }
            set { txtTags.Text = value; }
        }

        /// <summary>
        /// Empties the fields and the hotkey, for a new snippet.
        /// </summary>
        public void ClearValues()
        {
            _Loading = true;
            try
            {
                _SelectedSnippet = null;
                txtReferenceUrl.Clear();
                txtNotes.Clear();
                txtTags.Clear();
                chkDisableAutoComments.Checked = false;
                _HotKeyKey = Keys.None;
                _HotKeyModifiers = LanraFen.Services.Interface.ModifierKeys.None;
                _HotKeyAllowed = true;
                _UpdateHotKeyBox();
            }
            finally
            {
                _Loading = false;
            }
        }

        /// <summary>
        /// The key typed in the hotkey box; HotKeyKey is Keys.None when the box is cleared. Null for
        /// a snippet that cannot be mapped to a hotkey.
        /// </summary>
        public HotKeySetting HotKeySetting
        {
            get
            {
                if (!_HotKeyAllowed)
                    return null;

                HotKeySetting setting = new HotKeySetting();
                setting.HotKeyKey = _HotKeyKey;
                setting.HotKeyModifiers = _HotKeyModifiers;
                return setting;
            }
            set
            {
                _HotKeyKey = value != null ? value.HotKeyKey : Keys.None;
                _HotKeyModifiers = value != null ? value.HotKeyModifiers : LanraFen.Services.Interface.ModifierKeys.None;
                _UpdateHotKeyBox();
            }
        }

        /// <summary>
        /// Disabled means read-only: the text can still be selected and copied.
        /// </summary>
        public new bool Enabled
        {
            set
            {
                _Enabled = value;
                txtReferenceUrl.ReadOnly = !value;
                txtNotes.ReadOnly = !value;
                txtTags.ReadOnly = !value;
                chkDisableAutoComments.Enabled = value;
                _UpdateHotKeyBox();
            }
        }

        public bool DisableAutoComments
        {
            get { return chkDisableAutoComments.Checked; }
            set { chkDisableAutoComments.Checked = value; }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Shows the hotkey as text ("Ctrl + Alt + K") and enables the box and its Clear button.
        /// </summary>
        private void _UpdateHotKeyBox()
        {
            string text = string.Empty;
            if (_HotKeyKey != Keys.None)
            {
                if ((_HotKeyModifiers & LanraFen.Services.Interface.ModifierKeys.Control) != 0) text += "Ctrl + ";
                if ((_HotKeyModifiers & LanraFen.Services.Interface.ModifierKeys.Alt) != 0) text += "Alt + ";
                if ((_HotKeyModifiers & LanraFen.Services.Interface.ModifierKeys.Shift) != 0) text += "Shift + ";
                if ((_HotKeyModifiers & LanraFen.Services.Interface.ModifierKeys.Win) != 0) text += "Win + ";
                text += _HotKeyKey.ToString();
            }
            else if (!_HotKeyAllowed)
            {
                text = "(not available for this snippet)";
            }
            txtHotKey.Text = text;
            txtHotKey.Enabled = _Enabled && _HotKeyAllowed;
            btnClearHotKey.Enabled = _Enabled && _HotKeyAllowed;
        }

        private void _ReportEdit()
        {
            if (!_Loading)
                _presenter.DetailsChanged();
        }

        /// <summary>
        /// Takes the pressed combination as the hotkey. Back or Delete alone clears it; a modifier
        /// alone is waited on.
        /// </summary>
        private void txtHotKey_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                e.SuppressKeyPress = true;
                e.Handled = true;

                Keys key = e.KeyCode;
                if (key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu || key == Keys.LWin || key == Keys.RWin)
                    return;

                if ((key == Keys.Back || key == Keys.Delete) && e.Modifiers == Keys.None)
                {
                    _HotKeyKey = Keys.None;
                    _HotKeyModifiers = LanraFen.Services.Interface.ModifierKeys.None;
                }
                else
                {
                    LanraFen.Services.Interface.ModifierKeys modifiers = LanraFen.Services.Interface.ModifierKeys.None;
                    if (e.Control) modifiers |= LanraFen.Services.Interface.ModifierKeys.Control;
                    if (e.Alt) modifiers |= LanraFen.Services.Interface.ModifierKeys.Alt;
                    if (e.Shift) modifiers |= LanraFen.Services.Interface.ModifierKeys.Shift;
                    _HotKeyKey = key;
                    _HotKeyModifiers = modifiers;
                }
                _UpdateHotKeyBox();
                _ReportEdit();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 56001);
            }
        }

        private void btnClearHotKey_Click(object sender, EventArgs e)
        {
            try
            {
                _HotKeyKey = Keys.None;
                _HotKeyModifiers = LanraFen.Services.Interface.ModifierKeys.None;
                _UpdateHotKeyBox();
                _ReportEdit();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 56002);
            }
        }

        private void Field_Changed(object sender, EventArgs e)
        {
            try
            {
                _ReportEdit();
            }
            catch (Exception ex)
            {
                _presenter.HandleException(ex, 56003);
            }
        }

        #endregion
    }
}
