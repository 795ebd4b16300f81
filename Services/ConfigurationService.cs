using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;
using LanraFen.Services.Interface;

namespace LanraFen.Services
{
    /// <summary>
    /// Keeps the one SnipItConfig of the process as XML in the user's settings folder. The cache is
    /// static, so every instance (the one made in Main before CAB starts and the root service)
    /// hands out the same object.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        #region Fields
        /// <summary>
        /// The settings file name inside Constants.SnippetConfigFolder.
        /// </summary>
        public const string ConfigFileName = "LanraFen.config";

        private static SnipItConfig _Config;
        #endregion

        #region Properties
        /// <summary>
        /// Full path of the settings file.
        /// </summary>
        public static string ConfigFilePath
        {
            get { return LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder + ConfigFileName; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the shared settings, read from the file on first use or made with the first-run
        /// values when there is no file yet.
        /// </summary>
        public SnipItConfig GetConfiguration()
        {
            if (_Config == null)
            {
                SnipItConfig config = null;
                if (System.IO.File.Exists(ConfigFilePath))
                {
                    using (FileStream stream = new FileStream(ConfigFilePath, FileMode.Open, FileAccess.Read))
                    {
                        config = (SnipItConfig)new XmlSerializer(typeof(SnipItConfig)).Deserialize(stream);
                    }
                }
                else
                {
                    config = new SnipItConfig();
                    config.FirstRun = true;
                    config.DockPosition = DockingEdges.Right;
                }
                _ApplyDefaults(config);
                _Config = config;
            }
            return _Config;
        }

        /// <summary>
        /// Writes the settings to the file; the given object becomes the shared one.
        /// </summary>
        public void SaveConfiguration(SnipItConfig config)
        {
            _Config = config;
            Directory.CreateDirectory(LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder);
            using (FileStream stream = new FileStream(ConfigFilePath, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(SnipItConfig)).Serialize(stream, config);
            }
        }

        /// <summary>
        /// Fills the values the program cannot run without when they are missing (first run or an
        /// older file).
        /// </summary>
        private static void _ApplyDefaults(SnipItConfig config)
        {
            if (config.TopLevelFolders == null)
                config.TopLevelFolders = new StringCollection();
            if (config.Width <= 0)
                config.Width = 250;
            if (string.IsNullOrEmpty(config.ExportTemplate))
                config.ExportTemplate = "[[Content]]";
            if (config.NumSpacesPerTab <= 0)
                config.NumSpacesPerTab = 4;
            if (config.ClipboardHistoryLimit <= 0)
                config.ClipboardHistoryLimit = 20;
            if (string.IsNullOrEmpty(config.RootFolderDefaultLocation))
                config.RootFolderDefaultLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (string.IsNullOrEmpty(config.DefaultCategory))
                config.DefaultCategory = "Text";
        }
        #endregion
    }
}
