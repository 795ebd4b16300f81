namespace LanraFen.Services.Interface
{
    public interface IFileSnippetService
    {
        string CleanFileName(string fileName);
        /// <summary>
        /// The recursive flag chooses whether subfolders of srcdir are copied too, or only its top
        /// level.
        /// </summary>
        void CopyFolder(string srcdir, string destdir, bool recursive);
        void DeleteFile(string path);
        void DeleteFolder(string path);
    }
}
