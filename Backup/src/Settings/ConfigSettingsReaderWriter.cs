using System.IO;

namespace Backup.Settings
{
    /// <summary>
    /// Class to read and write a file and load the settings's configuration
    /// </summary>
    public sealed class ConfigSettingsReaderWriter
    {
        private readonly string _filePath;
        public ConfigSettingsReaderWriter(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Method to try to open the conffig file, if dont exist creates
        /// a new config file and return a default configuration
        /// </summary>
        /// <returns></returns>
        public ConfigSettings LoadOrCreate()
        {
            // A missing file gives defaults and is written to disk; an unreadable existing one
            // throws.
            ConfigSettings configSettings;
            if (File.Exists(_filePath))
                configSettings = XmlHelper.Open<ConfigSettings>(_filePath);
            else
            {
                // Only CheckPeriod gets a default; all paths stay null until they are set.
                configSettings = new ConfigSettings
                {
                    CheckPeriod = 1,
                };

                // The result of Save is ignored, so a failed write still returns the defaults.
                Save(configSettings);
            }

            return configSettings;
        }

        /// <summary>
        /// Save the parameter objetc to config file
        /// </summary>
        /// <param name="configSettings">Config settings</param>
        /// <returns>Return true if succes </returns>
        public bool Save(ConfigSettings configSettings)
        {
            return XmlHelper.Save(_filePath, configSettings);
        }
    }
}
