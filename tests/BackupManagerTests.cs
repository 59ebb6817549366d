/*
 * Drives the Backup library's BackupManager through successive backup runs over one file in a
 * temporary folder, checking the string each run returns, the size of each patch it writes, the
 * file Patch rebuilds from the original and every patch, and how the settings file is created and
 * read back. Each run builds a new manager over the same settings.xml and checksums file, so no
 * manager object is shared between runs and what one run records reaches the next through those
 * files. xUnit makes a new instance for each test, so each test gets its own folder, deleted in
 * Dispose.
 */
using System;
using System.IO;
using System.Linq;

using Backup;
using Backup.Settings;
using Xunit;

namespace Tests
{
    public class BackupManagerTests : IDisposable
    {
        /// <summary>
        /// Sizes are built from the library's default section size, so the bytes a patch holds for
        /// N changed blocks plus its end section can be predicted exactly.
        /// </summary>
        private const int Block = BackupSettings.DefaultSectionSize;
        /// <summary>
        /// A unique folder under the temp path for each test instance; the parts subfolder made
        /// below receives the patches.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bk" + Guid.NewGuid().ToString("N"));

        public BackupManagerTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "parts"));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_dir, name);
        }

        /// <summary>One backup run over file.bin into patch NAME, as a backup client makes it.</summary>
        private string RunBackup(string patchName)
        {
            // The paths are saved before Backup runs, and the string it returns is the run's
            // outcome, compared below with "true", "false" or "FoundPrevPartsAndSuccess".
            var manager = new BackupManager(new BackupSettings(PathOf("settings.xml"), PathOf("checksums")));
            manager.ConfigSettings.OriginalFile = PathOf("original.bin");
            manager.ConfigSettings.NewFile = PathOf("file.bin");
            manager.ConfigSettings.BackupFolder = PathOf("parts");
            // The full path of the patch this run writes; the tests number them p.V1.obprt,
            // p.V2.obprt and so on.
            manager.ConfigSettings.prtfilename = PathOf(Path.Combine("parts", patchName));
            manager.SaveConfigSettings();
            return manager.Backup();
        }

        private static byte[] Bytes(int length, byte seed)
        {
            // Byte i is i * 7 + seed, wrapping past 255: seed 1 gives 1, 8, 15, ..., and two
            // different seeds differ at every position.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        private long PatchSize(string patchName)
        {
            return new FileInfo(PathOf(Path.Combine("parts", patchName))).Length;
        }

        [Fact]
        public void BackupWritesNewBlocksThenOnlyChangedAndAddedOnes()
        {
            // Two whole blocks and a short one of 100 bytes; the first run has nothing to compare
            // with, so the patch holds the whole file.
            var data = Bytes(2 * Block + 100, 1);
            File.WriteAllBytes(PathOf("file.bin"), data);
            Assert.Equal("true", RunBackup("p.V1.obprt"));
            // each section is offset, length and contents; an empty one at the file's length ends the patch
            Assert.Equal(4 * 8 + data.Length, PatchSize("p.V1.obprt"));

            // Unchanged data: the run returns "false" and writes no patch file at all.
            Assert.Equal("false", RunBackup("p.V2.obprt"));
            Assert.False(File.Exists(PathOf(Path.Combine("parts", "p.V2.obprt"))));

            // Flipping one byte in the second block leaves that block alone changed: one section
            // of Block bytes plus the end section, 2 * 8 + Block.
            data[Block + 5] ^= 0xFF;
            File.WriteAllBytes(PathOf("file.bin"), data);
            Assert.Equal("FoundPrevPartsAndSuccess", RunBackup("p.V3.obprt"));
            Assert.Equal(2 * 8 + Block, PatchSize("p.V3.obprt"));

            // the short last block grows to a whole one, and a short new block follows it
            File.WriteAllBytes(PathOf("file.bin"), data.Concat(Bytes(Block, 9)).ToArray());
            // Appending Block bytes gives 3 * Block + 100 bytes, so the patch holds the third
            // block (Block bytes) and the new fourth (100 bytes) under three headers.
            Assert.Equal("FoundPrevPartsAndSuccess", RunBackup("p.V4.obprt"));
            Assert.Equal(3 * 8 + Block + 100, PatchSize("p.V4.obprt"));
        }

        [Fact]
        public void PatchRebuildsTheNewestFileFromTheOriginalAndEveryPatch()
        {
            // Three whole blocks, written both as original.bin and as the first backed-up file, so
            // the rebuild starts from a copy equal to V1's data.
            var data = Bytes(3 * Block, 2);
            File.WriteAllBytes(PathOf("original.bin"), data);
            File.WriteAllBytes(PathOf("file.bin"), data);
            RunBackup("p.V1.obprt");
            data[10] = 1;
            File.WriteAllBytes(PathOf("file.bin"), data);
            RunBackup("p.V2.obprt");
            data[20] = 2;
            // V3 changes the first block again and adds 50 bytes, so the file no longer ends on a
            // block boundary.
            data = data.Concat(Bytes(50, 3)).ToArray();
            File.WriteAllBytes(PathOf("file.bin"), data);
            RunBackup("p.V3.obprt");
            // V2 and V4 to V11 all change data[10]: V11 must win over V2 to V9
            for (var version = 4; version <= 11; version++)
            {
                data[10] = (byte)version;
                File.WriteAllBytes(PathOf("file.bin"), data);
                RunBackup("p.V" + version + ".obprt");
            }

            // A fresh manager reading the saved settings, reused for the three rebuilds below.
            var manager = new BackupManager(new BackupSettings(PathOf("settings.xml"), PathOf("checksums")));
            // Rebuilds from original.bin and every patch in parts; as text, p.V10 and p.V11 sort
            // before p.V2, so the result only equals data if the patches are applied in
            // version-number order.
            manager.Patch(PathOf("rebuilt.bin"));
            Assert.Equal(data, File.ReadAllBytes(PathOf("rebuilt.bin")));

            // V12 is shorter than the original, cut inside its second block; V13 brings the cut blocks back unchanged
            File.WriteAllBytes(PathOf("file.bin"), data.Take(Block + 10).ToArray());
            // A shorter file still counts as a change and writes a patch; the rebuild must come
            // out cut to Block + 10 bytes rather than keep the original's tail.
            Assert.Equal("FoundPrevPartsAndSuccess", RunBackup("p.V12.obprt"));
            manager.Patch(PathOf("rebuilt.bin"));
            Assert.Equal(data.Take(Block + 10), File.ReadAllBytes(PathOf("rebuilt.bin")));
            File.WriteAllBytes(PathOf("file.bin"), data);
            // Growing back to the full data: the rebuild must equal it again, the cut blocks
            // restored.
            RunBackup("p.V13.obprt");
            manager.Patch(PathOf("rebuilt.bin"));
            Assert.Equal(data, File.ReadAllBytes(PathOf("rebuilt.bin")));

            // With no patch left in parts, Patch throws a plain Exception whose message is checked
            // word for word.
            foreach (var patch in Directory.GetFiles(PathOf("parts"))) File.Delete(patch);
            var error = Assert.Throws<Exception>(() => manager.Patch(PathOf("rebuilt.bin")));
            Assert.Equal("No backup files.", error.Message);
        }

        [Fact]
        public void SettingsAreCreatedWhenMissingAndReadBackAfterSaving()
        {
            var manager = new BackupManager(new BackupSettings(PathOf("settings.xml"), PathOf("checksums")));
            // Constructing the settings writes settings.xml when none exists, and a new settings
            // object starts with CheckPeriod 1.
            Assert.True(File.Exists(PathOf("settings.xml")));
            Assert.Equal(1, manager.ConfigSettings.CheckPeriod);

            manager.ConfigSettings.NewFile = PathOf("file.bin");
            manager.ConfigSettings.CheckPeriod = 5;
            manager.SaveConfigSettings();
            // A second manager over the same files reads back what SaveConfigSettings wrote.
            var reread = new BackupManager(new BackupSettings(PathOf("settings.xml"), PathOf("checksums"))).ConfigSettings;
            Assert.Equal(PathOf("file.bin"), reread.NewFile);
            Assert.Equal(5, reread.CheckPeriod);
        }
    }
}
