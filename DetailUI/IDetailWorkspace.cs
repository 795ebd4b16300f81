/*
 * Defines a detail workspace that holds the selected snippet, shows it as existing or new, and
 * saves and loads its tab layout.
 */
using System;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    public interface IDetailWorkspace
    {
        void SaveTabLayout();
        void LoadTabLayout();

        Snippet SelectedSnippet { get; set; }

        void DisplayExisting();
        void DisplayNew();
        String Description { get; }
        TreeControlStyles TreeStyle { get; set; }
        Boolean Enabled { set; }

        void AddRecent();
    }
}
