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
        /// Unpacks into the directory, overwriting files of the same name.
        /// </summary>
        public void ExtractZip(string zipFileLocation, string destinationDirectory)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFileLocation))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(destinationDirectory, entry.FullName.Replace('\\', '/'));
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
