/*
 * Defines a welcome view that shows a settable folder list.
 */
using System.Collections.Generic;
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    public interface IWelcomeView
    {
        List<Folder> Folders { get; set; }
        void UpdateView();
    }
}
