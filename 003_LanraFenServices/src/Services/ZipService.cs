using System;
using System.IO;
using System.IO.Compression;
using LanraFen.Services.Interface;

namespace LanraFen.Services
{
    /// <summary>
    /// Packs a folder into a zip archive and unpacks one into a directory (System.IO.Compression).
    /// </summary>
    public class ZipService : IZipService
    {
        #region Methods
        /// <summary>
        /// Archives the folder's contents (not the folder itself); an existing archive is replaced.
        /// </summary>
        public void CreateZip(string folderLocation, string zipFileLocation)
        {
            if (System.IO.File.Exists(zipFileLocation))
                System.IO.File.Delete(zipFileLocation);
            ZipFile.CreateFromDirectory(folderLocation, zipFileLocation, CompressionLevel.Optimal, false);
        }

        /// <summary>
        /// Unpacks into the directory, overwriting files of the same name. Entries that would land
        /// outside the directory are refused.
        /// </summary>
        public void ExtractZip(string zipFileLocation, string destinationDirectory)
        {
            string root = Path.GetFullPath(destinationDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root);
            using (ZipArchive archive = ZipFile.OpenRead(zipFileLocation))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/')));
                    if (!target.StartsWith(root, StringComparison.Ordinal))
                        throw new InvalidDataException("The archive entry " + entry.FullName + " points outside the target folder.");

                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
        #endregion
    }
}
