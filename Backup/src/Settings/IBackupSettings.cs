/*
 * Gives BackupManager its config path, checksums file path and the byte count of each read
 * section.
 */
namespace Backup.Settings
{
    public interface IBackupSettings
    {
        string ConfigFilePath { get; }
        string ChecksumsFile { get; }
        int SectionSize { get; }
    }
}
