using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Ionic.Zip;
using KellermanSoftware.NetFtpLibrary;
using Restore;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A small backup served by the stubs/ftps script: two computers, nested folders, and a file with
    /// two older versions under _vs. Each file is a zip protected with the account's key.
    /// </summary>
    public class BackupServerFixture : IDisposable
    {
        public const string Key = "thekey";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "bk" + Guid.NewGuid().ToString("N"));
        private static readonly string Scripts = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ftps"));

        public BackupServerFixture()
        {
            Add("PC1/top.txt", "top");
            Add("PC1/Docs/report.txt", "report v3");
            Add("PC1/Docs/Sub/notes.txt", "notes");
            Add("PC1/_vs/Docs/report.txt.V1", "report v2");
            Add("PC1/_vs/Docs/report.txt.V2", "report v1");
            Add("PC2/other.txt", "other");
            Run("start.sh", Folder + " ftpuser1 ftppass1");
        }

        /// <summary>Zips the text as one entry named after the file, with the key as password.</summary>
        public void Add(string path, string text, string entryName = null)
        {
            var file = Path.Combine(Folder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var zip = new ZipFile { Password = Key })
            {
                zip.AddEntry(entryName ?? Path.GetFileName(path).Split(new[] { ".V" }, StringSplitOptions.None)[0], text);
                zip.Save(file);
            }
        }

        private static void Run(string script, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("bash", Path.Combine(Scripts, script) + " " + arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0) throw new Exception(script + " failed");
            }
        }

        /// <summary>A signed-in file list at the top of the backup, as frmstatus opens it.</summary>
        public frmfiles OpenFileList()
        {
            Program.ftp_server = "127.0.0.1";
            Program.ftp_username = "ftpuser1";
            Program.ftp_password = "ftppass1";
            Program.acc_versions = "4";
            Program.encryptionKey = Key;
            Program.usedsettingsFile = false;
            var files = new frmfiles();
            Forms.Call(files, "frmfiles_Load");
            Forms.Call(files, "timer1_Tick");
            return files;
        }

        public void Dispose()
        {
            Run("stop.sh", "");
            Directory.Delete(Folder, true);
        }
    }

    public class RestoreTests : IClassFixture<BackupServerFixture>, IDisposable
    {
        private readonly BackupServerFixture _backup;
        private readonly string _destination = Path.Combine(Path.GetTempPath(), "rd" + Guid.NewGuid().ToString("N"));

        public RestoreTests(BackupServerFixture backup)
        {
            _backup = backup;
            Directory.CreateDirectory(_destination);
        }

        public void Dispose()
        {
            Directory.Delete(_destination, true);
        }

        private static ListView List(frmfiles files)
        {
            return Forms.Field<ListView>(files, "listRemote");
        }

        private static string[] Rows(frmfiles files)
        {
            return List(files).Items.Cast<ListViewItem>().Select(i => i.ImageIndex + " " + string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        private static void Open(frmfiles files, string folder)
        {
            Forms.Call(files, "loadRemoteDirectory", folder);
        }

        /// <summary>Restores the named rows as doDownload hands them to ProgressForm, and waits for the transfer.</summary>
        private ProgressForm Restore(frmfiles files, int version, params string[] names)
        {
            // the list keeps a selection once its window exists, as on screen
            var handle = List(files).Handle;
            foreach (ListViewItem item in List(files).Items)
                item.Selected = names.Contains(item.Text);
            ProgressForm.selectedfiles.Clear();
            ProgressForm.selectedDirs.Clear();
            var progress = new ProgressForm
            {
                lstremote = List(files), _ftp = Forms.Field<FTP>(files, "_ftp"), versionnumber = version,
                versiontext = version == 0 ? "(Most Recent)" : "(Version " + version + ")",
                tempdownloaddir = _destination + @"\_temp\", downloaddir = _destination + @"\", filewithparts = Program.filewithparts
            };
            Directory.CreateDirectory(progress.tempdownloaddir);
            var done = new ManualResetEvent(false);
            Forms.Field<BackgroundWorker>(progress, "backgroundWorker1").DoWork += (sender, e) => done.Set();
            // the completion, with its message box, is held back: the test reads what the transfer left
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new HeldBackContext());
            progress.triggerDownload();
            SynchronizationContext.SetSynchronizationContext(context);
            Assert.True(done.WaitOne(60000));
            return progress;
        }

        private class HeldBackContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
            }
        }

        private string Restored(string path)
        {
            return File.ReadAllText(Path.Combine(_destination, path));
        }

        [Fact]
        public void BrowseShowsComputersThenFoldersAndFilesWithVersions()
        {
            using (var files = _backup.OpenFileList())
            {
                Assert.Equal(new[] { "1 ..", "6 PC1", "6 PC2" }, Rows(files));
                Open(files, "PC1");
                Assert.Equal("/PC1/", Program.computername);
                var rows = Rows(files);
                Assert.Equal(new[] { "1 ..", "0 Docs" }, rows.Take(2));
                Assert.Matches(@"^4 top\.txt\|0\.\d\d KB\|.+\|1$", rows[2]);
                Open(files, "Docs");
                Assert.Equal("/PC1/Docs/", Forms.Field<ComboBox>(files, "cmboRemotePath").Text);
                Assert.Matches(@"^4 report\.txt\|0\.\d\d KB\|.+\|3$", Rows(files)[2]);
                Open(files, "..");
                Assert.Equal("/PC1/", Forms.Field<ComboBox>(files, "cmboRemotePath").Text);
            }
        }

        [Fact]
        public void RestoreNewestOfAFolderAndAFileAndSkipAnExistingFile()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                Restore(files, 0, "Docs").Dispose();
                Assert.Equal("report v3", Restored("PC1 (Most Recent)/Docs/report.txt"));
                Assert.Equal("notes", Restored("PC1 (Most Recent)/Docs/Sub/notes.txt"));
                Assert.Contains("Restore Start", File.ReadAllText(Path.Combine(_destination, "_temp", "restore.log")));

                Restore(files, 0, "top.txt").Dispose();
                Assert.Equal("top", Restored("PC1 (Most Recent)/top.txt"));

                File.WriteAllText(Path.Combine(_destination, "PC1 (Most Recent)/top.txt"), "kept");
                using (var again = Restore(files, 0, "top.txt"))
                    Assert.Equal(1, Forms.Field<int>(again, "filesDownloaded"));
                Assert.Equal("kept", Restored("PC1 (Most Recent)/top.txt"));
            }
        }

        [Fact]
        public void RestoreAnOlderVersionOrTheNewestWhenItIsMissing()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                Open(files, "Docs");
                using (var progress = Restore(files, 2, "report.txt"))
                    Assert.False(Forms.Field<bool>(progress, "requestedunavailableversion"));
                Assert.Equal("report v1", Restored("PC1 (Version 2)/Docs/report.txt"));

                using (var progress = Restore(files, 3, "report.txt"))
                    Assert.True(Forms.Field<bool>(progress, "requestedunavailableversion"));
                Assert.Equal("report v3", Restored("PC1 (Version 3)/Docs/report.txt"));
            }
        }
    }
}
