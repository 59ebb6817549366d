namespace Backup.Settings
{
    /// <summary>
    /// The configuration to easily read and write axml file
    /// </summary>
    public class ConfigSettings
    {
        /// <summary>
        /// Needs a public parameterless constructor for XmlSerializer.
        /// </summary>
        public ConfigSettings() { }
        /// <summary>
        /// The path of orignal file
        /// </summary>
        public string OriginalFile { get; set; }
        /// <summary>
        /// The backup folder where is saved the log file
        /// </summary>
        public string BackupFolder { get; set; }
        /// <summary>
        /// The path of last file saved
        /// </summary>
        public string NewFile { get; set; }
        /// <summary>
        /// The path of the patch file
        /// </summary>
        public string prtfilename { get; set; }
        /// <summary>
        /// Period of perodic check in minutes
        /// </summary>
        public int CheckPeriod { get; set; }
    }
}
