namespace Backup.Settings
{
    /// <summary>
    /// Settings of one backup or patch run: the XML config file and the checksums file, with the
    /// section size every block is split by.
    /// </summary>
    public sealed class BackupSettings : IBackupSettings
    {
        /// <summary>
        /// Number of file bytes covered by one checksum.
        /// </summary>
        public const int DefaultSectionSize = 4096;

        private readonly ChecksumsSettings _checksumsSettings;

        public BackupSettings(string configFilePath, string checksumsFile)
        {
            ConfigFilePath = configFilePath;
            _checksumsSettings = new ChecksumsSettings(checksumsFile, DefaultSectionSize);
        }

        public string ConfigFilePath { get; private set; }
        public string ChecksumsFile { get { return _checksumsSettings.ChecksumsFile; } }
        public int SectionSize { get { return _checksumsSettings.SectionSize; } }
    }
}
