using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LanraFen.Services.Interface;

namespace LanraFen.Services
{
    /// <summary>
    /// Global hotkeys: a hidden native window registers each key combination with user32's
    /// RegisterHotKey and, when Windows sends it WM_HOTKEY, raises KeyPressed with the snippet the
    /// combination was registered with (on the window's, i.e. the UI, thread).
    /// </summary>
    public class HotKeyService : NativeWindow, IHotKeyService
    {
        #region Fields
        /// <summary>
        /// The message Windows posts when a registered hotkey is pressed: wParam is the hotkey id,
        /// lParam holds the modifiers (low word) and the virtual key (high word).
        /// </summary>
        public const int WM_HOTKEY = 0x0312;

        private Dictionary<int, HotKeyRegistration> _Registrations = new Dictionary<int, HotKeyRegistration>();
        private int _NextId = 1;
        #endregion

        #region Events
        public event EventHandler<KeyPressedEventArgs> KeyPressed;
        #endregion

        #region Constructors
        public HotKeyService()
        {
            // A hidden window (no WS_VISIBLE) that only receives messages.
            CreateParams parameters = new CreateParams();
            parameters.Caption = "LanraFen Hot Keys";
            this.CreateHandle(parameters);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Registers the combination for the snippet (null is allowed: the caller decides what such
        /// a key does). A combination already registered here is re-bound to the new snippet.
        /// Throws when Windows refuses the registration (e.g. another program owns the keys).
        /// </summary>
        public void RegisterHotKey(ModifierKeys modifier, Keys key, Snippet snippet)
        {
            if (IsHotKeyRegistered(modifier, key))
                DeregisterHotKey(modifier, key);

            int id = _NextId++;
            if (!NativeMethods.RegisterHotKey(this.Handle, id, (uint)modifier, (uint)(key & Keys.KeyCode)))
            {
                throw new InvalidOperationException(string.Format("The hot key {0}+{1} could not be registered; it may be in use by another program.", modifier, key));
            }
            _Registrations[id] = new HotKeyRegistration(modifier, key, snippet);
        }

        public void DeregisterHotKey(ModifierKeys modifier, Keys key)
        {
            foreach (KeyValuePair<int, HotKeyRegistration> pair in new List<KeyValuePair<int, HotKeyRegistration>>(_Registrations))
            {
                if (pair.Value.Modifier == modifier && pair.Value.Key == key)
                {
                    NativeMethods.UnregisterHotKey(this.Handle, pair.Key);
                    _Registrations.Remove(pair.Key);
                }
            }
        }

        public bool IsHotKeyRegistered(ModifierKeys modifier, Keys key)
        {
            foreach (HotKeyRegistration registration in _Registrations.Values)
            {
                if (registration.Modifier == modifier && registration.Key == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unregisters every hotkey and destroys the window.
        /// </summary>
        public void Dispose()
        {
            foreach (int id in _Registrations.Keys)
            {
                NativeMethods.UnregisterHotKey(this.Handle, id);
            }
            _Registrations.Clear();
            try
            {
                this.DestroyHandle();
            }
            catch (InvalidCastException)
            {
                // Mono's X11 driver takes every window it destroys for a control's; a plain native
                // window is then only let go (it goes with the process).
                this.ReleaseHandle();
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HOTKEY)
            {
                HotKeyRegistration registration = _FindRegistration(m);
                if (registration != null)
                {
                    if (KeyPressed != null)
                        KeyPressed(this, new KeyPressedEventArgs(registration.Modifier, registration.Key, registration.Snippet));
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The registration a WM_HOTKEY is for: by its id (wParam), else by the combination in
        /// lParam (modifiers in the low word, virtual key in the high word).
        /// </summary>
        private HotKeyRegistration _FindRegistration(Message m)
        {
            HotKeyRegistration registration;
            if (_Registrations.TryGetValue(m.WParam.ToInt32(), out registration))
                return registration;

            long lParam = m.LParam.ToInt64();
            ModifierKeys modifier = (ModifierKeys)(lParam & 0xFFFF);
            Keys key = (Keys)((lParam >> 16) & 0xFFFF);
            foreach (HotKeyRegistration candidate in _Registrations.Values)
            {
                if (candidate.Modifier == modifier && (candidate.Key & Keys.KeyCode) == key)
                    return candidate;
            }
            return null;
        }
        #endregion

        #region Nested types
        /// <summary>
        /// One registered combination and the snippet it was registered with.
        /// </summary>
        private class HotKeyRegistration
        {
            public readonly ModifierKeys Modifier;
            public readonly Keys Key;
            public readonly Snippet Snippet;

            public HotKeyRegistration(ModifierKeys modifier, Keys key, Snippet snippet)
            {
                Modifier = modifier;
                Key = key;
                Snippet = snippet;
            }
        }

        private static class NativeMethods
        {
            [DllImport("user32", SetLastError = true)]
            public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

            [DllImport("user32", SetLastError = true)]
            public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
        }
        #endregion
    }
}
