/*
 * Defines a breadcrumb trail that can be cleared and given folder, snippet and text label crumbs.
 */
using LanraFen.Services.Interface;

namespace LanraFen.DetailUI
{
    public interface ISnippetBreadCrumb
    {
        void ClearBreadCrumbs();
        void AddFolderCrumb(Folder folder);
        void AddSnippetCrumb(Snippet snippet);
        void AddLabel(string text);
    }
}
