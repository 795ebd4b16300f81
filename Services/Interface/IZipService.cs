/*
 * Declares zipping a folder into a file and extracting a zip file into a directory.
 */
namespace LanraFen.Services.Interface
{
    public interface IZipService
    {
        void CreateZip(string folderLocation, string zipFileLocation);
        void ExtractZip(string zipFileLocation, string destinationDirectory);
    }
}
