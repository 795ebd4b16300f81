using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using LanraFen.Services.Interface;

namespace LanraFen.FileProvider
{
    /// <summary>
    /// A folder kept as a directory on disk: its snippets are files in it (the XML of their class),
    /// its subfolders are subdirectories. New snippets and subfolders are made on disk at once.
    /// </summary>
    public class FileFolder : Folder
    {
        #region Fields
        /// <summary>
        /// The extension of a snippet file.
        /// </summary>
        public const string SnippetExtension = ".snip";

        private string _FilePath;
        #endregion

        #region Properties
        /// <summary>
        /// The folder's directory. For a collection it is the path as stored in the settings.
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the snippet at the end and writes its file, named after the cleaned description
        /// (made unique). Returns null when the file cannot be written.
        /// </summary>
        public override T CreateSnippet<T>(string description)
        {
            T snippet = base.CreateSnippet<T>(description);
            try
            {
                snippet.FilePath = UniqueSnippetPath(this.FilePath, description);
                WriteSnippetFile(snippet);
                return snippet;
            }
            catch (Exception)
            {
                this.Snippets.Remove(snippet);
                if (snippet.PreviousSnippet != null)
                    snippet.PreviousSnippet.NextSnippet = null;
                return null;
            }
        }

        /// <summary>
        /// Makes the subdirectory and adds the folder. Returns null when the name is empty after
        /// cleaning, already taken, or the directory cannot be made.
        /// </summary>
        public override Folder CreateSubfolder(string name)
        {
            string cleanName = CleanName(name);
            if (cleanName.Length == 0)
                return null;

            string path = Path.Combine(this.FilePath, cleanName);
            if (Directory.Exists(path) || System.IO.File.Exists(path))
                return null;
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                return null;
            }

            FileFolder folder = new FileFolder();
            folder.Name = cleanName;
            folder.FilePath = path;
            folder.Parent = this;
            this.ChildFolders.Add(folder);
            return folder;
        }

        /// <summary>
        /// The name without characters that cannot be in a file name, trimmed.
        /// </summary>
        public static string CleanName(string name)
        {
            if (name == null)
                return string.Empty;
            StringBuilder clean = new StringBuilder(name.Length);
            char[] invalid = Path.GetInvalidFileNameChars();
            foreach (char c in name)
            {
                // '\\', ':' and the like are invalid on Windows even where this system allows them.
                if (Array.IndexOf(invalid, c) < 0 && "\\/:*?\"<>|".IndexOf(c) < 0)
                    clean.Append(c);
            }
            return clean.ToString().Trim().TrimEnd('.');
        }

        /// <summary>
        /// A snippet file path in the directory that no file uses yet: "Name.snip", "Name (2).snip", ...
        /// </summary>
        public static string UniqueSnippetPath(string directory, string description)
        {
            string name = CleanName(description);
            if (name.Length == 0)
                name = "Snippet";
            string path = Path.Combine(directory, name + SnippetExtension);
            for (int i = 2; System.IO.File.Exists(path); i++)
            {
                path = Path.Combine(directory, string.Format("{0} ({1}){2}", name, i, SnippetExtension));
            }
            return path;
        }

        /// <summary>
        /// Writes the snippet's XML (of its own class) to its FilePath.
        /// </summary>
        public static void WriteSnippetFile(Snippet snippet)
        {
            XmlSerializer serializer = new XmlSerializer(snippet.GetType());
            using (FileStream stream = new FileStream(snippet.FilePath, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, snippet);
            }
        }
        #endregion
    }
}
