using System;
using System.IO;

namespace LanraFen.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Paths shared by every part. Both end with a directory separator, since callers append file
    /// and folder names to them.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The user's settings folder.
        /// </summary>
        public static readonly string SnippetConfigFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LanraFen") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Where the Snipplr mirror keeps its local copies.
        /// </summary>
        public static readonly string SnipplrFolder = SnippetConfigFolder + "Snipplr" + Path.DirectorySeparatorChar;
    }
}
