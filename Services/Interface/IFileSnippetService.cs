/*
 * Declares the operations a snippet service offers over folders and snippets: path helpers,
 * loading and refreshing folder trees, saving, deleting, moving and copying, text and library
 * export and import, clipboard conversion and properties dialogs. Callers hold only this
 * interface, and the Windows Forms import exists for the DataObject return type.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanraFen.Services.Interface
{
    public interface IFileSnippetService
    {
        string CleanFileName(string fileName);
        void CopyFolder(string srcdir, string destdir, bool recursive);
        void DeleteFile(string path);
        void DeleteFolder(string path);

        /// <summary>
        /// Loads the collections named in the configuration; true when there were load problems
        /// that the user has not chosen to hide.
        /// </summary>
        bool LoadSnippetsFromConfig(out List<Folder> folders);
        Folder LoadFolderFromPath(string path);
        Folder RefreshFolder(Folder folder);
        string GetFolderPath(Folder folder);
        string GetFilePath(Snippet snippet);
        bool IsReadOnly(Snippet snippet);
        void SaveSnippet(Snippet snippet);
        void SaveSnippet<T>(T snippet) where T : Snippet;
        /// <summary>
        /// The new() constraint lets an implementation create an instance of the requested Snippet
        /// subtype before filling it from the file at filePath.
        /// </summary>
        T GetSnippet<T>(string filePath) where T : Snippet, new();
        void DeleteSnippet(Snippet snippet);
        void DeleteFolder(Folder folder);
        void RenameFolder(Folder folder, string newName);
        void ReorderFolder(Folder folder);
        /// <summary>
        /// The index argument gives the snippet's position among the target folder's contents.
        /// </summary>
        void MoveSnippet(Snippet snippet, Folder target, int index);
        void MoveFolder(Folder folder, Folder newParent);
        void CopyFolder(Folder folder, Folder targetParent);
        void ExportFolderAsTextFile(string fileName, Folder folder);
        void CreateLibrary(Folder folder, string fileName);
        void ImportLibrary(string fileName, Folder folder);
        DataObject ConvertToDataObject(Snippet snippet);
        /// <summary>
        /// The single-argument overload has no formatting flag, while this one lets callers ask for
        /// content without formatting.
        /// </summary>
        DataObject ConvertToDataObject(Snippet snippet, bool withoutFormatting);
        void ShowPropertiesDialog(Snippet snippet);
        void ShowPropertiesDialog(Folder folder);
    }
}
