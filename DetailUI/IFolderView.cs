/*
 * Defines a folder view with a selected folder and a display refresh.
 */
using LanraFen.Services.Interface;
namespace LanraFen.DetailUI
{
    public interface IFolderView
    {
        Folder SelectedFolder { get; set; }

        void UpdateView();
    }
}
