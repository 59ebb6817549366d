/*
 * Holds a checksums file path and a section size, both fixed by the constructor because their
 * setters are private.
 */
namespace Backup.Settings
{
    /// <summary>
    /// Configuration to Checksum block handler 
    /// </summary>
    public sealed class ChecksumsSettings
    {
        public string ChecksumsFile { get; private set; }
        public int SectionSize { get; private set; }

        public ChecksumsSettings(string checksumsFile, int sectionSize)
        {
            ChecksumsFile = checksumsFile;
            SectionSize = sectionSize;
        }
    }
}
