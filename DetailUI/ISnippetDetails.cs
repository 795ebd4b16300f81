/*
 * Defines the snippet details panel for the selected snippet: reference URL, two notes properties,
 * tags, a hotkey setting and a switch for disabling auto comments.
 */
using System;
using LanraFen.Services.Interface;
namespace LanraFen.DetailUI
{
    public interface ISnippetDetails
    {
        Snippet SelectedSnippet { get; set; }
        void ViewChanged();
        string ReferenceUrl { get; set; }
        string Notes { get; set; }
        string NotesText { get; set; }
        string Tags { get; set; }
        void ClearValues();
        HotKeySetting HotKeySetting { get; set; }
        Boolean Enabled { set; }
        Boolean DisableAutoComments { get; set; }
    }
}
