/*
 * Carries the modifier, key and snippet of a hot-key press as read-only values that are set once
 * in the constructor.
 */
using System;
using System.Windows.Forms;

namespace LanraFen.Services.Interface
{
    public class KeyPressedEventArgs : EventArgs
    {
        /// <summary>
        /// No property has a setter, so one handler cannot change what later handlers of the same
        /// event see.
        /// </summary>
        public KeyPressedEventArgs(ModifierKeys modifier, Keys key, Snippet snippet)
        {
            _modifier = modifier;
            _key = key;
            _snippet = snippet;
        }

        private ModifierKeys _modifier;
        public ModifierKeys Modifier
        {
            get { return _modifier; }
        }

        private Keys _key;
        public Keys Key
        {
            get { return _key; }
        }

        private Snippet _snippet;

        public Snippet Snippet
        {
            get { return _snippet; }
        }

    }
}
