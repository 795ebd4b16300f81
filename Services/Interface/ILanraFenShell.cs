/*
 * Declares the shell's selected snippet, its root folder and a double-click event.
 */
using System;

namespace LanraFen.Services.Interface
{
    public interface ILanraFenShell
    {
        event EventHandler SnippetDoubleClicked;
        Snippet Selected { get; }
        Folder Root { get; }
    }
}
