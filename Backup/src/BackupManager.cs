using System;
using System.IO;

using Backup.Backup;
using Backup.Checksum;
using Backup.Settings;

namespace Backup
{
    /// <summary>
    /// Drives one backup run and the rebuild of the latest file, using paths from the XML config
    /// and sizes from IBackupSettings.
    /// </summary>
    public class BackupManager
    {
        private readonly IBackupSettings _backupSettings;

        public ConfigSettings ConfigSettings
        {
            get;
            private set;
        }

        public BackupManager(IBackupSettings backupSettings)
        {
            _backupSettings = backupSettings;
            var configSettingsController = new ConfigSettingsReaderWriter(backupSettings.ConfigFilePath);
            // LoadOrCreate throws if the file exists but cannot be read.
            ConfigSettings = configSettingsController.LoadOrCreate();
        }

        /// <summary>
        /// Create a new backup of the new file
        /// </summary>
        /// <returns>A string with the result of the method </returns>
        public string Backup()
        {
            // The checksum record size is the MD5 block size, not SectionSize; SectionSize only
            // sets how many file bytes each checksum covers.
            using (var checksumsFileManager = new ChecksumsFileManager(_backupSettings.ChecksumsFile, ChecksumBlock.Md5SizeBlock))
            {
                checksumsFileManager.OpenOrCreate();

                // The patch file name comes straight from config, so every run appends to the same
                // patch file.
                var backupFileName = CreateBackupFileName();

                using (var backupFileManager = new BackupFileManager(backupFileName))
                {
                    backupFileManager.OpenOrCreate();

                    using (Stream newStream = File.OpenRead(ConfigSettings.NewFile))
                    {
                        var readBuffer = new byte[_backupSettings.SectionSize];
                        // Result strings: "false" when nothing changed, "true" when only new
                        // blocks were appended, and "FoundPrevPartsAndSuccess" when an existing
                        // block changed or was dropped.
                        var status = "false";
                        var foundPrevParts = false;
                        var idChecksum = 0;
                        var offset = 0;

                        //Compare blocks with the same id
                        while (true)
                        {
                            // A short read is hashed over just the bytes read, so a partial last
                            // block gets its own checksum.
                            var numberOfBytesRead = newStream.Read(readBuffer, 0, _backupSettings.SectionSize);
                            if (numberOfBytesRead == 0) break;
                            var newChecksumBlock = ChecksumBlock.CreateByMd5(readBuffer, numberOfBytesRead);

                            // Blocks are compared by position only, so inserting one byte near the
                            // start shifts every later block and marks all of them as changed.
                            if (idChecksum < checksumsFileManager.Count)
                            {
                                if (newChecksumBlock != checksumsFileManager[idChecksum])
                                {
                                    // Overwrites the stored checksum in place, so the next run
                                    // compares against this version.
                                    checksumsFileManager[idChecksum] = newChecksumBlock;
                                    status = "true";
                                    foundPrevParts = true;
                                    AddBackupSection(backupFileManager, readBuffer, offset, numberOfBytesRead);
                                }
                            }
                            else
                            {
                                // Past the end of the stored checksums, every block is new and is
                                // always written to the patch.
                                checksumsFileManager.Add(newChecksumBlock);
                                status = "true";
                                AddBackupSection(backupFileManager, readBuffer, offset, numberOfBytesRead);
                            }

                            idChecksum++;
                            // Offset is the byte position of the block in the new file, for
                            // example the third 4096-byte block starts at 8192.
                            offset += numberOfBytesRead;
                        }

                        // A new file with fewer blocks than the last run drops their checksums.
                        if (idChecksum < checksumsFileManager.Count)
                        {
                            checksumsFileManager.Truncate(idChecksum);
                            status = "true";
                            foundPrevParts = true;
                        }
                        // A written patch ends with an empty section at the new file's length, so
                        // Patch cuts a file that got shorter.
                        if (status != "false") AddBackupSection(backupFileManager, readBuffer, offset, 0);

                        // Removes a patch file that received no sections, so Patch never reads an
                        // empty file.
                        if (backupFileManager.IsEmpty)
                        {
                            backupFileManager.Close();
                            File.Delete(backupFileName);
                        }

                        if (foundPrevParts)
                        {
                            return "FoundPrevPartsAndSuccess";
                        }
                        return status;
                    }
                }
            }
        }
        /// <summary>
        /// Add a backup section
        /// </summary>
        /// <param name="backupFileManager">The backup file manager</param>
        /// <param name="readBuffer">The buffer with the content of the section </param>
        /// <param name="offset">The offset of the section </param>
        /// <param name="count">The count of bytes in the section </param>
        private static void AddBackupSection(BackupFileManager backupFileManager, byte[] readBuffer, int offset, int count)
        {
            // Copies only the bytes read, so stale tail bytes of the shared buffer are not saved
            // for a short last block.
            var contents = new byte[count];
            Array.Copy(readBuffer, contents, count);
            backupFileManager.Add(new BackupSection
            {
                Offset = offset,
                Contents = contents
            });
        }
        /// <summary>
        /// Patch the original file crossed out the all backup files
        /// </summary>
        /// <param name="saveFile">Path of the save file </param>
        public void Patch(string saveFile)
        {
            // Starts from a fresh copy of the original and overwrites any existing save file.
            File.Copy(ConfigSettings.OriginalFile, saveFile, true);
            using (var saveFileStream = File.OpenWrite(saveFile))
            {
                // Every file in the backup folder is treated as a patch, in version order (the names
                // differ only in the number, so a shorter name is a lower version); later sections
                // overwrite earlier ones at the same offset.
                var backupFiles = Directory.GetFiles(ConfigSettings.BackupFolder);
                Array.Sort(backupFiles, (a, b) => a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b));
                if (backupFiles.Length == 0) throw new Exception("No backup files.");

                foreach (var backupFile in backupFiles)
                {
                    using (var backupFileManager = new BackupFileManager(backupFile))
                    {
                        backupFileManager.OpenOrCreate();

                        foreach (var backupSection in backupFileManager.ReadSections())
                        {
                            // Seeking past the end grows the file, so appended blocks land at
                            // their original offsets.
                            saveFileStream.Seek(backupSection.Offset, SeekOrigin.Begin);
                            saveFileStream.Write(backupSection.Contents, 0, backupSection.Contents.Length);
                            // The empty section that ends a patch gives the new file's length.
                            if (backupSection.Contents.Length == 0) saveFileStream.SetLength(backupSection.Offset);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get the patch file name
        /// </summary>
        /// <returns>Returns prtfilename from config file</returns>
        private string CreateBackupFileName()
        {
            return ConfigSettings.prtfilename;
        }
        /// <summary>
        /// Save the settings from config file
        /// </summary>
        public void SaveConfigSettings()
        {
            var configSettingsController = new ConfigSettingsReaderWriter(_backupSettings.ConfigFilePath);
            configSettingsController.Save(ConfigSettings);
        }
    }
}
