/*
 * Declares hot keys identified by a modifier-and-key pair and tied to a Snippet; KeyPressed
 * reports presses, and the service is IDisposable.
 */
using System;

namespace LanraFen.Services.Interface
{
    public interface IHotKeyService : IDisposable
    {
        void RegisterHotKey(ModifierKeys modifier, System.Windows.Forms.Keys key, Snippet snippet);
        void DeregisterHotKey(ModifierKeys modifier, System.Windows.Forms.Keys key);
        bool IsHotKeyRegistered(ModifierKeys modifier, System.Windows.Forms.Keys key);

        event EventHandler<KeyPressedEventArgs> KeyPressed;
    }
}
