using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.FileProvider;
using LanraFen.Services.Interface;

namespace LanraFen.Services.File
{
    /// <summary>
    /// The snippet store on disk. A collection is a directory named in SnipItConfig.TopLevelFolders,
    /// a subfolder is a subdirectory and a snippet is one file (the XML of its class) in its
    /// folder's directory. Loaded folders are FileFolders; snippets keep their file in FilePath.
    /// </summary>
    public class FileSnippetService : IFileSnippetService
    {
        #region Fields
        private WorkItem _WorkItem;
        private IConfigurationService _ConfigurationService;
        #endregion

        #region Constructors
        /// <summary>
        /// Built by the root work item; the other services are looked up when needed, since some
        /// (the category list) are registered after this one.
        /// </summary>
        [InjectionConstructor]
        public FileSnippetService([ServiceDependency] WorkItem workItem)
        {
            _WorkItem = workItem;
            _ConfigurationService = workItem.Services.Get<IConfigurationService>(true);
        }
        #endregion

        #region Properties
        private SnipItConfig Config
        {
            get { return _ConfigurationService.GetConfiguration(); }
        }
        #endregion

        #region Loading
        /// <summary>
        /// Loads the collections of TopLevelFolders in that order, chained by Previous/NextFolder,
        /// binds the saved hotkeys to the loaded snippets by path and registers them. Returns true
        /// when something could not be loaded or registered and the user has not hidden load
        /// warnings.
        /// </summary>
        public bool LoadSnippetsFromConfig(out List<Folder> folders)
        {
            SnipItConfig config = this.Config;
            bool problems = false;
            folders = new List<Folder>();

            foreach (string path in config.TopLevelFolders)
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        problems = true;
                        continue;
                    }
                    FileFolder folder = new FileFolder();
                    folder.FilePath = path;
                    problems |= !_LoadFolder(folder);
                    if (folders.Count > 0)
                    {
                        Folder previous = folders[folders.Count - 1];
                        previous.NextFolder = folder;
                        folder.PreviousFolder = previous;
                    }
                    folders.Add(folder);
                }
                catch (Exception)
                {
                    problems = true;
                }
            }

            problems |= !_BindHotKeys(folders);
            return problems && !config.HideLoadWarnings;
        }

        /// <summary>
        /// Loads the directory as a folder tree. Throws when the directory does not exist; files
        /// that are not snippets are skipped.
        /// </summary>
        public Folder LoadFolderFromPath(string path)
        {
            FileFolder folder = new FileFolder();
            folder.FilePath = path;
            _LoadFolder(folder);
            _BindHotKeys(new Folder[] { folder });
            return folder;
        }

        /// <summary>
        /// Reloads the folder from disk into the same object (its place in the tree and its links
        /// stay) and returns it.
        /// </summary>
        public Folder RefreshFolder(Folder folder)
        {
            FileFolder fileFolder = folder as FileFolder;
            if (fileFolder == null)
                return folder;
            _LoadFolder(fileFolder);
            _BindHotKeys(new Folder[] { fileFolder });
            return fileFolder;
        }

        /// <summary>
        /// Fills the folder from its directory: subfolders by name, snippets by Order and linked.
        /// Returns false when a file or subdirectory could not be read.
        /// </summary>
        private bool _LoadFolder(FileFolder folder)
        {
            bool ok = true;
            folder.Name = Path.GetFileName(folder.FilePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            folder.ChildFolders.Clear();
            folder.Snippets.Clear();

            string[] directories = Directory.GetDirectories(folder.FilePath);
            Array.Sort(directories, StringComparer.CurrentCultureIgnoreCase);
            foreach (string directory in directories)
            {
                try
                {
                    FileFolder child = new FileFolder();
                    child.FilePath = directory;
                    child.Parent = folder;
                    ok &= _LoadFolder(child);
                    folder.ChildFolders.Add(child);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }

            foreach (string file in Directory.GetFiles(folder.FilePath, "*" + FileFolder.SnippetExtension))
            {
                try
                {
                    Snippet snippet = GetSnippet<Snippet>(file);
                    snippet.ParentFolder = folder;
                    folder.Snippets.Add(snippet);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            folder.Snippets.Sort();
            _LinkSnippets(folder);
            return ok;
        }

        /// <summary>
        /// Gives each saved hotkey whose path is one of these snippets' files that snippet and
        /// registers it. Returns false when a registration failed.
        /// </summary>
        private bool _BindHotKeys(IEnumerable<Folder> folders)
        {
            SnipItConfig config = this.Config;
            if (config.HotKeys.Count == 0)
                return true;

            IHotKeyService hotKeyService = _WorkItem.Services.Get<IHotKeyService>();
            bool ok = true;
            foreach (Snippet snippet in _AllSnippets(folders))
            {
                HotKeySetting setting = config.HotKeys.HotKeyForFilePath(snippet.FilePath);
                if (setting == null)
                    continue;
                setting.Snippet = snippet;
                try
                {
                    hotKeyService.RegisterHotKey(setting.HotKeyModifiers, setting.HotKeyKey, snippet);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            return ok;
        }

        private static IEnumerable<Snippet> _AllSnippets(IEnumerable<Folder> folders)
        {
            foreach (Folder folder in folders)
            {
                foreach (Snippet snippet in folder.Snippets)
                    yield return snippet;
                foreach (Snippet snippet in _AllSnippets(folder.ChildFolders))
                    yield return snippet;
            }
        }

        private static void _LinkSnippets(Folder folder)
        {
            for (int i = 0; i < folder.Snippets.Count; i++)
            {
                folder.Snippets[i].PreviousSnippet = i > 0 ? folder.Snippets[i - 1] : null;
                folder.Snippets[i].NextSnippet = i < folder.Snippets.Count - 1 ? folder.Snippets[i + 1] : null;
            }
        }
        #endregion

        #region Paths
        /// <summary>
        /// The folder's directory; for a collection exactly the string in TopLevelFolders.
        /// </summary>
        public string GetFolderPath(Folder folder)
        {
            FileFolder fileFolder = folder as FileFolder;
            return fileFolder == null ? null : fileFolder.FilePath;
        }

        public string GetFilePath(Snippet snippet)
        {
            return snippet.FilePath;
        }

        /// <summary>
        /// True for a read-only file and for a snippet that is not kept in a file.
        /// </summary>
        public bool IsReadOnly(Snippet snippet)
        {
            if (snippet.FilePath == null)
                return true;
            if (!System.IO.File.Exists(snippet.FilePath))
                return false;
            return (System.IO.File.GetAttributes(snippet.FilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public string CleanFileName(string fileName)
        {
            return FileFolder.CleanName(fileName);
        }
        #endregion

        #region Snippets
        /// <summary>
        /// Writes the snippet to its file (a new file in its folder's directory if it has none yet)
        /// and raises SnippetChanged.
        /// </summary>
        public void SaveSnippet(Snippet snippet)
        {
            if (snippet.FilePath == null)
            {
                snippet.FilePath = FileFolder.UniqueSnippetPath(GetFolderPath(snippet.ParentFolder), snippet.Description);
            }
            FileFolder.WriteSnippetFile(snippet);
            snippet.OnSnippetChanged();
        }

        public void SaveSnippet<T>(T snippet) where T : Snippet
        {
            SaveSnippet((Snippet)snippet);
        }

        /// <summary>
        /// Reads a snippet file as T; the caller sets ParentFolder.
        /// </summary>
        public T GetSnippet<T>(string filePath) where T : Snippet, new()
        {
            T snippet;
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                snippet = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            snippet.FilePath = filePath;
            return snippet;
        }

        /// <summary>
        /// Deletes the file, takes the snippet out of its folder if it is still there and drops its
        /// hotkey. SnippetRemoved is left to the caller.
        /// </summary>
        public void DeleteSnippet(Snippet snippet)
        {
            if (snippet.FilePath != null)
                System.IO.File.Delete(snippet.FilePath);

            Folder folder = snippet.ParentFolder;
            if (folder != null && folder.Snippets.Remove(snippet))
                _LinkSnippets(folder);

            if (_DropHotKeys(new Snippet[] { snippet }))
                _ConfigurationService.SaveConfiguration(this.Config);
        }

        /// <summary>
        /// Gives the snippets Order by their place in the list, relinks them and saves each.
        /// </summary>
        public void ReorderFolder(Folder folder)
        {
            for (int i = 0; i < folder.Snippets.Count; i++)
            {
                folder.Snippets[i].Order = i;
            }
            _LinkSnippets(folder);
            foreach (Snippet snippet in folder.Snippets)
            {
                SaveSnippet(snippet);
            }
        }

        /// <summary>
        /// Moves the snippet to the index in the target folder; its file goes to the target's
        /// directory (and its hotkey follows the file).
        /// </summary>
        public void MoveSnippet(Snippet snippet, Folder target, int index)
        {
            Folder source = snippet.ParentFolder;
            if (source != target)
            {
                string oldPath = snippet.FilePath;
                string newPath = FileFolder.UniqueSnippetPath(GetFolderPath(target), Path.GetFileNameWithoutExtension(oldPath));
                System.IO.File.Move(oldPath, newPath);
                snippet.FilePath = newPath;
                if (_MoveHotKeyPath(oldPath, newPath))
                    _ConfigurationService.SaveConfiguration(this.Config);
            }

            if (source != null)
                source.Snippets.Remove(snippet);
            index = Math.Max(0, Math.Min(index, target.Snippets.Count));
            target.Snippets.Insert(index, snippet);
            snippet.ParentFolder = target;

            if (source != null && source != target)
                ReorderFolder(source);
            ReorderFolder(target);
        }
        #endregion

        #region Folders
        /// <summary>
        /// Deletes the directory and everything in it, takes the folder out of its parent (or, for a
        /// collection, out of the settings), drops the hotkeys of its snippets and raises
        /// FolderRemoved.
        /// </summary>
        public void DeleteFolder(Folder folder)
        {
            string path = GetFolderPath(folder);
            if (Directory.Exists(path))
                Directory.Delete(path, true);

            SnipItConfig config = this.Config;
            bool changed = _DropHotKeys(_AllSnippets(new Folder[] { folder }));
            if (folder.Parent != null)
            {
                folder.Parent.ChildFolders.Remove(folder);
            }
            else if (config.TopLevelFolders.Contains(path))
            {
                config.TopLevelFolders.Remove(path);
                changed = true;
            }
            if (changed)
                _ConfigurationService.SaveConfiguration(config);

            folder.OnFolderRemoved();
        }

        /// <summary>
        /// Renames the directory and the folder, and raises FolderRenamed. The settings' entry of a
        /// collection and the hotkey paths follow. On failure the error is reported and the name
        /// stays.
        /// </summary>
        public void RenameFolder(Folder folder, string newName)
        {
            try
            {
                string cleanName = CleanFileName(newName);
                string oldPath = GetFolderPath(folder);
                if (cleanName.Length == 0 || cleanName == folder.Name || oldPath == null)
                    return;

                string newPath = Path.Combine(Path.GetDirectoryName(oldPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), cleanName);
                Directory.Move(oldPath, newPath);

                SnipItConfig config = this.Config;
                int index = config.TopLevelFolders.IndexOf(oldPath);
                if (folder.Parent == null && index >= 0)
                    config.TopLevelFolders[index] = newPath;
                _Relocate((FileFolder)folder, newPath);
                _ConfigurationService.SaveConfiguration(config);

                folder.Name = cleanName;
                folder.OnFolderRenamed();
            }
            catch (Exception ex)
            {
                _WorkItem.Services.Get<IExceptionService>().HandleException(ex, 30010);
            }
        }

        /// <summary>
        /// Moves the folder's directory under the new parent's directory.
        /// </summary>
        public void MoveFolder(Folder folder, Folder newParent)
        {
            string oldPath = GetFolderPath(folder);
            string newPath = Path.Combine(GetFolderPath(newParent), folder.Name);
            Directory.Move(oldPath, newPath);

            SnipItConfig config = this.Config;
            if (folder.Parent != null)
                folder.Parent.ChildFolders.Remove(folder);
            else
                config.TopLevelFolders.Remove(oldPath);
            folder.Parent = newParent;
            newParent.ChildFolders.Add(folder);
            _Relocate((FileFolder)folder, newPath);
            _ConfigurationService.SaveConfiguration(config);
        }

        /// <summary>
        /// Copies the folder's directory (with everything in it) into the target's directory, under
        /// a free name. The caller refreshes the target.
        /// </summary>
        public void CopyFolder(Folder folder, Folder targetParent)
        {
            string targetDirectory = GetFolderPath(targetParent);
            string destination = Path.Combine(targetDirectory, folder.Name);
            for (int i = 2; Directory.Exists(destination); i++)
            {
                destination = Path.Combine(targetDirectory, string.Format("{0} ({1})", folder.Name, i));
            }
            CopyFolder(GetFolderPath(folder), destination, true);
        }

        /// <summary>
        /// Copies the directory as it stood when the copy began, so a destination inside it is not
        /// copied again.
        /// </summary>
        public void CopyFolder(string srcdir, string destdir, bool recursive)
        {
            SearchOption depth = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            string[] directories = recursive ? Directory.GetDirectories(srcdir, "*", depth) : new string[0];
            string[] files = Directory.GetFiles(srcdir, "*", depth);
            Directory.CreateDirectory(destdir);
            foreach (string directory in directories)
            {
                Directory.CreateDirectory(destdir + directory.Substring(srcdir.Length));
            }
            foreach (string file in files)
            {
                System.IO.File.Copy(file, destdir + file.Substring(srcdir.Length), true);
            }
        }

        public void DeleteFile(string path)
        {
            System.IO.File.Delete(path);
        }

        public void DeleteFolder(string path)
        {
            Directory.Delete(path, true);
        }

        /// <summary>
        /// After the folder's directory moved: the paths of the folder, its subfolders and snippets
        /// and the hotkeys' snippet paths follow. The caller saves the settings.
        /// </summary>
        private void _Relocate(FileFolder folder, string newPath)
        {
            folder.FilePath = newPath;
            foreach (Snippet snippet in folder.Snippets)
            {
                string snippetPath = Path.Combine(newPath, Path.GetFileName(snippet.FilePath));
                _MoveHotKeyPath(snippet.FilePath, snippetPath);
                snippet.FilePath = snippetPath;
            }
            foreach (FileFolder child in folder.ChildFolders)
            {
                _Relocate(child, Path.Combine(newPath, Path.GetFileName(child.FilePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))));
            }
        }

        /// <summary>
        /// Points the hotkey saved for oldPath at newPath; true when there was one.
        /// </summary>
        private bool _MoveHotKeyPath(string oldPath, string newPath)
        {
            HotKeySetting setting = this.Config.HotKeys.HotKeyForFilePath(oldPath);
            if (setting == null)
                return false;
            setting.SnippetPath = newPath;
            return true;
        }

        /// <summary>
        /// Deregisters and forgets the hotkeys of these snippets; true when there were any.
        /// </summary>
        private bool _DropHotKeys(IEnumerable<Snippet> snippets)
        {
            SnipItConfig config = this.Config;
            bool dropped = false;
            foreach (Snippet snippet in snippets)
            {
                HotKeySetting setting = config.HotKeys.HotKeyForSnippet(snippet);
                if (setting == null && snippet.FilePath != null)
                    setting = config.HotKeys.HotKeyForFilePath(snippet.FilePath);
                if (setting == null)
                    continue;
                _WorkItem.Services.Get<IHotKeyService>().DeregisterHotKey(setting.HotKeyModifiers, setting.HotKeyKey);
                config.HotKeys.Remove(setting);
                dropped = true;
            }
            return dropped;
        }
        #endregion

        #region Export and import
        /// <summary>
        /// Writes every snippet of the folder and its subfolders (description, then plain text) into
        /// one text file.
        /// </summary>
        public void ExportFolderAsTextFile(string fileName, Folder folder)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                _WriteFolderText(writer, folder, folder.Name);
            }
        }

        private void _WriteFolderText(StreamWriter writer, Folder folder, string title)
        {
            writer.WriteLine(title);
            writer.WriteLine(new string('=', title.Length));
            writer.WriteLine();
            foreach (Snippet snippet in folder.Snippets)
            {
                string description = snippet.Description ?? string.Empty;
                writer.WriteLine(description);
                writer.WriteLine(new string('-', description.Length));
                writer.WriteLine(_PlainText(snippet));
                writer.WriteLine();
            }
            foreach (Folder child in folder.ChildFolders)
            {
                _WriteFolderText(writer, child, title + " / " + child.Name);
            }
        }

        /// <summary>
        /// Saves the folder's contents as a snippet library (a zip archive).
        /// </summary>
        public void CreateLibrary(Folder folder, string fileName)
        {
            _WorkItem.Services.Get<IZipService>(true).CreateZip(GetFolderPath(folder), fileName);
        }

        /// <summary>
        /// Unpacks a snippet library into the folder's directory; the caller refreshes the folder.
        /// </summary>
        public void ImportLibrary(string fileName, Folder folder)
        {
            _WorkItem.Services.Get<IZipService>(true).ExtractZip(fileName, GetFolderPath(folder));
        }
        #endregion

        #region Clipboard
        public DataObject ConvertToDataObject(Snippet snippet)
        {
            return ConvertToDataObject(snippet, false);
        }

        /// <summary>
        /// The snippet as clipboard/drag data: plain text, and for RTF content (FileVersion below
        /// 2) the RTF as well unless withoutFormatting. The automatic comments the settings turn on
        /// come first, in the category's comment markers, unless the snippet disables them.
        /// </summary>
        public DataObject ConvertToDataObject(Snippet snippet, bool withoutFormatting)
        {
            string comments = _AutoComments(snippet);
            DataObject data = new DataObject();
            string text = comments + _PlainText(snippet);
            data.SetData(DataFormats.UnicodeText, text);
            data.SetData(DataFormats.Text, text);

            if (!withoutFormatting && snippet.FileVersion < 2 && !string.IsNullOrEmpty(snippet.Content))
            {
                using (RichTextBox box = new RichTextBox())
                {
                    box.Rtf = snippet.Content;
                    if (comments.Length > 0)
                    {
                        box.Select(0, 0);
                        box.SelectedText = comments;
                    }
                    data.SetData(DataFormats.Rtf, box.Rtf);
                }
            }
            return data;
        }

        /// <summary>
        /// The content as plain text (RTF content is converted).
        /// </summary>
        private static string _PlainText(Snippet snippet)
        {
            if (string.IsNullOrEmpty(snippet.Content))
                return string.Empty;
            if (snippet.FileVersion >= 2)
                return snippet.Content;
            using (RichTextBox box = new RichTextBox())
            {
                box.Rtf = snippet.Content;
                return box.Text;
            }
        }

        /// <summary>
        /// The comment lines the settings ask for (ID, reference URL, user, date), each inside the
        /// category's LineComment/LineCommentEnd; empty when none apply. The ID and date formats
        /// of the settings are Guid and DateTime format strings ("D" and "d" when empty).
        /// </summary>
        private string _AutoComments(Snippet snippet)
        {
            SnipItConfig config = this.Config;
            if (snippet.DisableAutoComments)
                return string.Empty;

            List<string> lines = new List<string>();
            if (config.AutoCommentID)
                lines.Add("Snippet ID: " + snippet.ID.ToString(
                    string.IsNullOrEmpty(config.AutoCommentIDFormatString) ? "D" : config.AutoCommentIDFormatString));
            if (config.AutoCommentReferenceUrl && !string.IsNullOrEmpty(snippet.ReferenceUrl))
                lines.Add("Reference: " + snippet.ReferenceUrl);
            if (config.AutoCommentUserID)
                lines.Add("User: " + Environment.UserName);
            if (config.AutoCommentDate)
                lines.Add("Date: " + DateTime.Now.ToString(
                    string.IsNullOrEmpty(config.AutoCommentDateFormatString) ? "d" : config.AutoCommentDateFormatString, CultureInfo.CurrentCulture));
            if (lines.Count == 0)
                return string.Empty;

            ICategoryUtil categories = _WorkItem.Services.Get<ICategoryUtil>();
            Category category = categories.GetCategory(snippet.Category) ?? categories.GetDefaultCategory();
            string start = category == null || string.IsNullOrEmpty(category.LineComment) ? string.Empty : category.LineComment + " ";
            string end = category == null || string.IsNullOrEmpty(category.LineCommentEnd) ? string.Empty : " " + category.LineCommentEnd;

            StringBuilder comments = new StringBuilder();
            foreach (string line in lines)
            {
                comments.Append(start).Append(line).Append(end).Append(Environment.NewLine);
            }
            return comments.ToString();
        }
        #endregion

        #region Properties dialog
        public void ShowPropertiesDialog(Snippet snippet)
        {
            _ShowProperties(snippet.FilePath);
        }

        public void ShowPropertiesDialog(Folder folder)
        {
            _ShowProperties(GetFolderPath(folder));
        }

        /// <summary>
        /// Opens the shell's properties sheet of the file or directory ("properties" verb).
        /// </summary>
        private static void _ShowProperties(string path)
        {
            NativeMethods.SHELLEXECUTEINFO info = new NativeMethods.SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.fMask = NativeMethods.SEE_MASK_INVOKEIDLIST;
            info.lpVerb = "properties";
            info.lpFile = path;
            info.nShow = NativeMethods.SW_SHOW;
            if (!NativeMethods.ShellExecuteEx(ref info))
                throw new InvalidOperationException("The properties of " + path + " could not be shown.");
        }

        private static class NativeMethods
        {
            public const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;
            public const int SW_SHOW = 5;

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct SHELLEXECUTEINFO
            {
                public int cbSize;
                public uint fMask;
                public IntPtr hwnd;
                public string lpVerb;
                public string lpFile;
                public string lpParameters;
                public string lpDirectory;
                public int nShow;
                public IntPtr hInstApp;
                public IntPtr lpIDList;
                public string lpClass;
                public IntPtr hkeyClass;
                public uint dwHotKey;
                public IntPtr hIcon;
                public IntPtr hProcess;
            }

            [DllImport("shell32", CharSet = CharSet.Auto)]
            public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
        }
        #endregion
    }
}
