/*
 * Runs the Restore program's forms against a local FTP server filled with a small zipped backup,
 * checking browsing, restoring the newest and older versions, files rebuilt from patches, key
 * entry, cancelling and pausing backups. BackupServerFixture builds the backup in a temporary
 * folder and starts the server once for the whole class; each test opens a file list through
 * Program's static settings, drives the forms through their handlers, and reads what lands in its
 * own destination folder. Dialogs shown during a call are answered from a second thread by
 * Answering, while callbacks a background worker posts are either dropped by HeldBackContext or
 * let run by PumpUntil.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Backup;
using Backup.Settings;
using Ionic.Zip;
using KellermanSoftware.NetFtpLibrary;
using Restore;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A small backup served by the stubs/ftps script: two computers, nested folders, and files with
    /// older versions under _vs. Each file is a zip protected with the account's key.
    /// </summary>
    public class BackupServerFixture : IDisposable
    {
        /// <summary>
        /// The password of every zip Add writes; OpenFileList hands it to the program as its
        /// encryption key, and the wrong-key test enters it in the key dialog.
        /// </summary>
        public const string Key = "thekey";
        /// <summary>
        /// A unique temp folder holding the backup the server serves, removed in Dispose.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "bk" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Found four folders up from the test assembly's location, so it depends on where the
        /// build puts that assembly.
        /// </summary>
        private static readonly string Scripts = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(BackupServerFixture).Assembly.Location), "../../../../stubs/ftps"));

        public BackupServerFixture()
        {
            // Older versions sit under _vs at the same relative path with a .V suffix, and here a
            // higher number holds older content: report.txt.V1 is "report v2" and report.txt.V2 is
            // "report v1".
            Add("PC1/top.txt", "top");
            Add("PC1/_vs/top.txt.V1", "top v1");
            Add("PC1/Docs/report.txt", "report v3");
            Add("PC1/Docs/Sub/notes.txt", "notes");
            Add("PC1/_vs/Docs/report.txt.V1", "report v2");
            Add("PC1/_vs/Docs/report.txt.V2", "report v1");
            Add("PC2/other.txt", "other");
            // Written as plain text, not a zip, so opening it as an archive fails.
            File.WriteAllText(Path.Combine(Folder, "PC2", "broken.txt"), "a damaged archive");
            // big.bin is kept as a zipped base of Version(0) plus patches big123.V0 to big123.V2
            // under PC1/_mavbkparts.
            AddInParts("PC1/Docs/big.bin", "big123", Version(0), Version(1), Version(2));
            // The server starts only once every file is in place, serving this folder to the
            // account name and password OpenFileList signs in with.
            Run("start.sh", Folder + " ftpuser1 ftppass1");
        }

        /// <summary>Zips the content as one entry named after the file, with the key as password.</summary>
        public void Add(string path, string text)
        {
            Add(path, Encoding.UTF8.GetBytes(text));
        }

        private void Add(string path, byte[] content)
        {
            var file = Path.Combine(Folder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var zip = new ZipFile { Password = Key })
            {
                // The entry name is the file name cut at its first ".V": "report.txt.V1" gives
                // "report.txt" and "big123.V0.obprt" gives "big123".
                zip.AddEntry(Path.GetFileName(path).Split(new[] { ".V" }, StringSplitOptions.None)[0], content);
                zip.Save(file);
            }
        }

        /// <summary>Three blocks and a short one; version n changes the second block and grows by n bytes.</summary>
        public static byte[] Version(int n)
        {
            // Bytes in the second block (i / section size == 1) are i + n, all others i, each
            // wrapping past 255; the length is 3 * section size + 100 + n, so Version(2) is two
            // bytes longer than Version(0), the extra ones in the short last block.
            return Enumerable.Range(0, 3 * BackupSettings.DefaultSectionSize + 100 + n).Select(i => (byte)(i / BackupSettings.DefaultSectionSize == 1 ? i + n : i)).ToArray();
        }

        /// <summary>
        /// A file kept as a base plus patches, the patches made by the Backup library over each
        /// version in turn: V0 holds the whole first version.
        /// </summary>
        private void AddInParts(string path, string partsName, params byte[][] versions)
        {
            // A work folder beside Folder, not inside it, so the manager's settings, checksums and
            // raw patches are never served; it is deleted at the end.
            var work = Folder + ".parts";
            Directory.CreateDirectory(work);
            // One manager and one checksums file for all versions, so each Backup is compared with
            // the version before it.
            var manager = new BackupManager(new BackupSettings(Path.Combine(work, "settings.xml"), Path.Combine(work, "checksums")));
            for (var i = 0; i < versions.Length; i++)
            {
                File.WriteAllBytes(Path.Combine(work, "file"), versions[i]);
                manager.ConfigSettings.NewFile = Path.Combine(work, "file");
                // All four arguments are ignored in this stub; in AlphaVSS they go to the VSS
                // service, which uses them for component selection, bootable system state, the
                // backup type and partial file support.
                manager.ConfigSettings.prtfilename = Path.Combine(work, partsName + ".V" + i + ".obprt");
                manager.Backup();
                // The patch is zipped with the key into _mavbkparts directly under the computer
                // folder; path.Split('/')[0] is "PC1" for "PC1/Docs/big.bin".
                Add(Path.Combine(path.Split('/')[0], "_mavbkparts", partsName + ".V" + i + ".obprt"), File.ReadAllBytes(manager.ConfigSettings.prtfilename));
            }
            // The zipped file itself holds the first version, so the newer ones are reached only
            // through the patches.
            Add(path, versions[0]);
            // The checksums file is stored zipped beside it with an .obpxml suffix.
            Add(path + ".obpxml", File.ReadAllBytes(Path.Combine(work, "checksums")));
            // An unzipped .obprts file of two lines: "obprts", then the newest length, the last
            // patch number, 0 and the patch name; for big.bin that is 3 * section size + 102, 2, 0
            // and big123.
            File.WriteAllLines(Path.Combine(Folder, path + ".obprts"), new[] { "obprts", versions.Last().Length + "|" + (versions.Length - 1) + "|0|" + partsName });
            Directory.Delete(work, true);
        }

        private static void Run(string script, string arguments)
        {
            // Runs the script with bash straight from the scripts folder; the arguments go as one
            // space-separated string with no quoting.
            using (var process = Process.Start(new ProcessStartInfo("bash", Path.Combine(Scripts, script) + " " + arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                // A non-zero exit makes the fixture fail, and with it every test of the class.
                if (process.ExitCode != 0) throw new Exception(script + " failed");
            }
        }

        /// <summary>A signed-in file list at the top of the backup, as frmstatus opens it.</summary>
        public frmfiles OpenFileList()
        {
            // These statics are the sign-in state every form reads; setting them here each time
            // undoes what the refused-login and wrong-key tests change.
            Program.ftp_server = "127.0.0.1";
            Program.ftp_username = "ftpuser1";
            Program.ftp_password = "ftppass1";
            Program.acc_versions = "4";
            Program.encryptionKey = Key;
            Program.usedsettingsFile = false;
            return OpenSignedInFileList();
        }

        /// <summary>The file list as frmstatus opens it once signed in.</summary>
        public static frmfiles OpenSignedInFileList()
        {
            var files = new frmfiles();
            // Load and then the timer tick, in that order; the list rows checked by the tests
            // exist once both have run.
            Forms.Call(files, "frmfiles_Load");
            Forms.Call(files, "timer1_Tick");
            return files;
        }

        public void Dispose()
        {
            // The server is stopped before its folder is removed.
            Run("stop.sh", "");
            Directory.Delete(Folder, true);
        }
    }

    public class RestoreTests : IClassFixture<BackupServerFixture>, IClassFixture<AccountFixture>, IDisposable
    {
        private readonly BackupServerFixture _backup;
        private readonly AccountFixture _account;
        private readonly string _destination = Path.Combine(Path.GetTempPath(), "rd" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit passes in both fixtures, built once for the whole class; only the destination
        /// folder is new for each test.
        /// </summary>
        public RestoreTests(BackupServerFixture backup, AccountFixture account)
        {
            _backup = backup;
            _account = account;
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
            // Each row as its image index, a space, then its columns joined by "|"; the first
            // column is the item's own text, so a computer at the root reads "6 PC1".
            return List(files).Items.Cast<ListViewItem>().Select(i => i.ImageIndex + " " + string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        private static void Open(frmfiles files, string folder)
        {
            // Loads FOLDER, a name relative to the folder shown or ".." for the one above, through
            // the form's own method.
            Forms.Call(files, "loadRemoteDirectory", folder);
        }

        /// <summary>Selects the rows with these names; the list keeps a selection once its window exists, as on screen.</summary>
        private static void Select(ListView list, params string[] names)
        {
            // Read only to create the list's window; the value is not used.
            var handle = list.Handle;
            // Any row not named is deselected, so passing no names clears the selection.
            foreach (ListViewItem item in list.Items)
                item.Selected = names.Contains(item.Text);
        }

        /// <summary>Restores the named rows as doDownload hands them to ProgressForm, and waits for the transfer.</summary>
        private ProgressForm Restore(frmfiles files, int version, params string[] names)
        {
            Select(List(files), names);
            // The fields doDownload would set, aimed at this test's destination; version 0 means
            // the newest, and the version text is what the restored folder's name carries, such as
            // "PC1 (Version 2)".
            var progress = new ProgressForm
            {
                lstremote = List(files), _ftp = Forms.Field<FTP>(files, "_ftp"), versionnumber = version,
                versiontext = version == 0 ? "(Most Recent)" : "(Version " + version + ")",
                tempdownloaddir = _destination + @"\_temp\", downloaddir = _destination + @"\", filewithparts = Program.filewithparts
            };
            // restore.log is later read from this folder.
            Directory.CreateDirectory(progress.tempdownloaddir);
            var done = new ManualResetEvent(false);
            // Handlers run in the order they were added, so this one runs after any the form
            // attached when it was built, and done is set once that work has returned.
            Forms.Field<BackgroundWorker>(progress, "backgroundWorker1").DoWork += (sender, e) => done.Set();
            // the completion, with its message box, is held back: the test reads what the transfer left
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new HeldBackContext());
            // A BackgroundWorker started here captures the held-back context and posts its
            // progress and completion to it, where Post drops them; the previous context is put
            // back right after.
            progress.triggerDownload();
            SynchronizationContext.SetSynchronizationContext(context);
            // Fails the test if the transfer has not ended within 60 seconds.
            Assert.True(done.WaitOne(60000));
            return progress;
        }

        /// <summary>Restores the named rows into the destination with the Restore button, as the program does.</summary>
        private void Download(frmfiles files, params string[] names)
        {
            Select(List(files), names);
            // The Restore button reads its destination from this box; the tests then find the
            // restored folders and _temp/restore.log inside it.
            Forms.Field<TextBox>(files, "txtrestorelocal").Text = _destination;
            Forms.Call(files, "btnrestore_Click");
        }

        /// <summary>
        /// Runs ACTION while another thread answers its dialogs, on the thread that shows them, as the
        /// user would: ANSWER picks a message box's button from its caption, and KEY, where given, is
        /// entered in the key dialog.
        /// </summary>
        private static void Answering(Action action, Func<string, DialogResult> answer, string key = null)
        {
            // Set in finally to stop the polling loop, and the answering thread is then joined, so
            // no thread outlives the call even when ACTION throws.
            var finished = false;
            var answering = new Thread(() =>
            {
                // Every 100 ms each open form with a window is checked; the forms are copied into
                // a list first, since answering one can close it and change OpenForms.
                for (; !finished; Thread.Sleep(100))
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated).ToList())
                        try
                        {
                            // The key dialog is filled and confirmed only when a key is given;
                            // without one it is left to other code.
                            var keyDialog = form as frmenterkey;
                            // Message boxes are found by type name; setting DialogResult through
                            // Invoke, on the box's own thread, closes it with the button the
                            // caption chose.
                            if (form.GetType().Name == "MessageBoxForm")
                                form.Invoke((Action)(() => form.DialogResult = answer(form.Text)));
                            else if (keyDialog != null && key != null)
                                form.Invoke((Action)(() => { Forms.Field<TextBox>(keyDialog, "txtkey").Text = key; Forms.Call(keyDialog, "btnok_Click"); }));
                        }
                        catch (InvalidOperationException)
                        {
                            // closed meanwhile
                        }
            });
            answering.Start();
            try
            {
                // ACTION runs on the calling thread, which is the one that shows the dialogs and
                // waits in them.
                action();
            }
            finally
            {
                finished = true;
                answering.Join();
            }
        }

        /// <summary>Handles this thread's window messages until DONE holds, for 30 seconds at most.</summary>
        private static void PumpUntil(Func<bool> done)
        {
            // DoEvents lets callbacks posted to this thread, such as a worker's completion, run
            // while it waits; on timeout it just returns and the asserts that follow decide.
            for (var deadline = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < deadline; Thread.Sleep(20))
                Application.DoEvents();
        }

        /// <summary>
        /// Post drops every callback, so a worker reporting to this context never runs its progress
        /// or completion handlers.
        /// </summary>
        private class HeldBackContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
            }
        }

        private string Restored(string path)
        {
            // Paths are relative to the destination, led by the computer folder and its version
            // text, such as "PC1 (Most Recent)/top.txt".
            return File.ReadAllText(Path.Combine(_destination, path));
        }

        [Fact]
        public void BrowseShowsComputersThenFoldersAndFilesWithVersions()
        {
            using (var files = _backup.OpenFileList())
            {
                // At the root, ".." comes first, then one row per computer folder, each with image
                // 6.
                Assert.Equal(new[] { "1 ..", "6 PC1", "6 PC2" }, Rows(files));
                Open(files, "PC1");
                // Opening a computer folder records it in Program.computername with both slashes.
                Assert.Equal("/PC1/", Program.computername);
                var rows = Rows(files);
                Assert.Equal(new[] { "1 ..", "0 Docs" }, rows.Take(2));
                // A file row has image 4, a size in KB with two decimals, a date and a last column
                // matching its copies, newest included: top.txt has one under _vs, so 2;
                // report.txt has two, so 3.
                Assert.Matches(@"^4 top\.txt\|0\.\d\d KB\|.+\|2$", rows[2]);
                Open(files, "Docs");
                Assert.Equal("/PC1/Docs/", Forms.Field<ComboBox>(files, "cmboRemotePath").Text);
                Assert.Matches(@"^4 report\.txt\|0\.\d\d KB\|.+\|3$", Rows(files).Single(r => r.StartsWith("4 report.txt")));
                // big.bin has no copy under _vs, its older versions kept in patches, and shows "-"
                // in that column.
                Assert.Matches(@"\|-$", Rows(files).Single(r => r.StartsWith("4 big.bin")));
                Open(files, "..");
                // Going up returns to the computer folder, shown in the path box with its slashes.
                Assert.Equal("/PC1/", Forms.Field<ComboBox>(files, "cmboRemotePath").Text);
            }
        }

        [Fact]
        public void BrowseReportsARefusedLoginAndAFailedVersionListing()
        {
            var captions = new List<string>();
            // Every message box is answered OK and its caption recorded in the order shown.
            Func<string, DialogResult> answer = caption => { captions.Add(caption); return DialogResult.OK; };
            using (var files = new frmfiles())
            {
                Program.ftp_server = "127.0.0.1";
                Program.ftp_username = "ftpuser1";
                // A wrong password makes the timer's sign-in fail, which shows the "Connection
                // Error" box.
                Program.ftp_password = "wrong";
                Forms.Call(files, "frmfiles_Load");
                Answering(() => Forms.Call(files, "timer1_Tick"), answer);
            }
            // the connection dropped before the version folder is listed
            using (var status = new frmstatus { _ftp = new FTP("", ""), backgroundworkingon = "loadversions", directorytoload = "/PC1/_vs/" })
                Answering(() => Forms.Call(status, "backgroundWorker1_DoWork", null, new DoWorkEventArgs(null)), answer);
            // The version listing, run with an FTP object that never connected, reports its
            // failure in a box with an empty caption, after the login error.
            Assert.Equal(new[] { "Connection Error", "" }, captions);
        }

        [Fact]
        public void ACorruptArchiveIsNotCountedAsRestored()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC2");
                // Every box is answered No; broken.txt is not a zip, so extracting it fails.
                Answering(() => Download(files, "broken.txt"), caption => DialogResult.No);
                // Nothing is left under the restored name, and the log records a restore that
                // ended without all files.
                Assert.False(File.Exists(Path.Combine(_destination, "PC2 (Most Recent)/broken.txt")));
                Assert.Contains("Restore Complete but was unable to download all files", File.ReadAllText(Path.Combine(_destination, "_temp", "restore.log")));
            }
        }

        [Fact]
        public void RestoreNewestOfAFolderAndAFileAndSkipAnExistingFile()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                // Restoring a folder brings its whole tree, Sub included, into "PC1 (Most
                // Recent)".
                Restore(files, 0, "Docs").Dispose();
                Assert.Equal("report v3", Restored("PC1 (Most Recent)/Docs/report.txt"));
                Assert.Equal("notes", Restored("PC1 (Most Recent)/Docs/Sub/notes.txt"));
                Assert.Contains("Restore Start", File.ReadAllText(Path.Combine(_destination, "_temp", "restore.log")));

                Restore(files, 0, "top.txt").Dispose();
                Assert.Equal("top", Restored("PC1 (Most Recent)/top.txt"));

                // A file already at the destination is not replaced: the run still counts one file
                // downloaded, yet "kept" survives.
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
                // Version 2 exists as _vs/Docs/report.txt.V2, which holds "report v1".
                using (var progress = Restore(files, 2, "report.txt"))
                    Assert.False(Forms.Field<bool>(progress, "requestedunavailableversion"));
                Assert.Equal("report v1", Restored("PC1 (Version 2)/Docs/report.txt"));

                // There is no .V3, so the form flags the version as unavailable and restores the
                // newest instead, still into a "(Version 3)" folder.
                using (var progress = Restore(files, 3, "report.txt"))
                    Assert.True(Forms.Field<bool>(progress, "requestedunavailableversion"));
                Assert.Equal("report v3", Restored("PC1 (Version 3)/Docs/report.txt"));
            }
        }

        [Fact]
        public void RestoreAWholeComputerPickedAtTheTopInAnOlderVersion()
        {
            using (var files = _backup.OpenFileList())
            {
                // Picked at the root, PC1 is restored whole in version 1: report.txt from its .V1,
                // notes.txt, which has no older copy, as its newest, and big.bin rebuilt to
                // Version(1).
                Restore(files, 1, "PC1").Dispose();
                Assert.Equal("report v2", Restored("PC1 (Version 1)/Docs/report.txt"));
                Assert.Equal("notes", Restored("PC1 (Version 1)/Docs/Sub/notes.txt"));
                Assert.Equal(BackupServerFixture.Version(1), File.ReadAllBytes(Path.Combine(_destination, "PC1 (Version 1)/Docs/big.bin")));
            }
        }

        [Fact]
        public void AWrongKeyIsOfferedToBeEnteredAndTheRestoreRetried()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                // With a wrong key extracting fails; every box is answered Yes and the key dialog
                // gets the fixture's key, after which the restore succeeds and the program keeps
                // the entered key.
                Program.encryptionKey = "wrongkey";
                Answering(() => Restore(files, 0, "top.txt").Dispose(), caption => DialogResult.Yes, BackupServerFixture.Key);
                Assert.Equal(BackupServerFixture.Key, Program.encryptionKey);
                Assert.Equal("top", Restored("PC1 (Most Recent)/top.txt"));
            }
        }

        [Fact]
        public void BackupsArePausedWhileRestoringAndReEnabledOnLeaving()
        {
            // The account fixture writes a settings database and frmstatus's worker, run directly
            // on this thread, reads it; the file list is then opened without setting Program's
            // statics here.
            _account.WriteSettingsDb("me@example.com", "pass word", "");
            using (var status = new frmstatus())
                Forms.Call(status, "backgroundWorker1_DoWork", null, new DoWorkEventArgs(null));
            using (var files = BackupServerFixture.OpenSignedInFileList())
            {
                var pause = Forms.Field<CheckBox>(files, "chkpausebackups");
                // With the account read, the pause box is enabled and ticked.
                Assert.True(pause.Enabled && pause.Checked);
                Open(files, "PC1");
                Answering(() => Download(files, "top.txt"), caption => DialogResult.No);
                Assert.Equal("top", Restored("PC1 (Most Recent)/top.txt"));
                // After a restore, with the list still open, mysettings holds backupdisabled 1.
                Assert.Equal(1, BackupDisabled());

                // Closing by the user, with Yes to the question asked, sets the flag back to 0.
                Answering(() => Forms.Call(files, "frmfiles_FormClosing", null, new FormClosingEventArgs(CloseReason.UserClosing, false)), caption => DialogResult.Yes);
                Assert.Equal(0, BackupDisabled());
            }
        }

        private static int BackupDisabled()
        {
            // Reads the flag straight from settings.db in the program's database folder.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(Program.mavdbpath, "settings.db")))
            {
                connection.Open();
                return Convert.ToInt32(new SQLiteCommand("SELECT backupdisabled FROM mysettings", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void CancelConfirmedFetchesNoFurtherFileAndLogsNoCompletion()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                Open(files, "Docs");
                ProgressForm progress = null;
                // Cancel is clicked, and confirmed, as report.txt's transfer ends
                FTP.TransferCompleteEventHandler cancel = (sender, e) =>
                {
                    // Raised on the transfer's own thread, so the Cancel click is invoked on the
                    // form's thread; exactly one progress window must be open at that moment.
                    progress = Application.OpenForms.OfType<ProgressForm>().Single();
                    progress.Invoke((Action)(() => Forms.Call(progress, "btnClose_Click")));
                };
                var ftp = Forms.Field<FTP>(files, "_ftp");
                // Added to the list's FTP object, which the progress form shares, and removed
                // afterwards so later transfers are not cancelled.
                ftp.TransferCompleteEvent += cancel;
                // Only the "Cancel?" box is confirmed, every other one gets No; once cancelled,
                // Sub's notes.txt is never fetched.
                Answering(() => Download(files, "report.txt", "Sub"), caption => caption == "Cancel?" ? DialogResult.Yes : DialogResult.No);
                ftp.TransferCompleteEvent -= cancel;
                // the window may close before its transfer has ended; the transfer's completion then comes later
                var worker = Forms.Field<BackgroundWorker>(progress, "backgroundWorker1");
                // Pumping lets the worker's completion, posted to this thread, run before the
                // files and the log are read.
                PumpUntil(() => !worker.IsBusy);

                Assert.Equal("report v3", Restored("PC1 (Most Recent)/Docs/report.txt"));
                Assert.False(File.Exists(Path.Combine(_destination, "PC1 (Most Recent)/Docs/Sub/notes.txt")));
                Assert.DoesNotContain("Restore Complete", File.ReadAllText(Path.Combine(_destination, "_temp", "restore.log")));

                // the next restore brings its own selection alone, not what the cancelled one left
                Answering(() => Download(files, "big.bin"), caption => DialogResult.No);
                // big.bin comes as Version(2), and notes.txt from the cancelled selection still
                // does not appear.
                Assert.Equal(BackupServerFixture.Version(2), File.ReadAllBytes(Path.Combine(_destination, "PC1 (Most Recent)/Docs/big.bin")));
                Assert.False(File.Exists(Path.Combine(_destination, "PC1 (Most Recent)/Docs/Sub/notes.txt")));
            }
        }

        [Fact]
        public void RestoreAFileKeptInPartsNewestAndOlder()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                Open(files, "Docs");
                // The newest gives Version(2) and version 1 gives Version(1), both rebuilt from
                // the zipped base and the patches under _mavbkparts.
                Restore(files, 0, "big.bin").Dispose();
                Assert.Equal(BackupServerFixture.Version(2), File.ReadAllBytes(Path.Combine(_destination, "PC1 (Most Recent)/Docs/big.bin")));
                Restore(files, 1, "big.bin").Dispose();
                Assert.Equal(BackupServerFixture.Version(1), File.ReadAllBytes(Path.Combine(_destination, "PC1 (Version 1)/Docs/big.bin")));
            }
        }

        [Fact]
        public void VersionDetailsListsTheVersionsSortsByColumnAndPicksOne()
        {
            using (var files = _backup.OpenFileList())
            {
                Open(files, "PC1");
                Open(files, "Docs");
                Select(List(files), "report.txt");
                // The fields the details form reads: the shared FTP object, the list whose
                // selected row it details, and two of that list's column headers.
                using (var details = new frmversiondetail { _ftp = Forms.Field<FTP>(files, "_ftp"), lstremote = List(files), modcol = Forms.Field<ColumnHeader>(files, "Modified"), fsizecol = Forms.Field<ColumnHeader>(files, "FileSize") })
                {
                    Forms.Call(details, "frmversiondetail_Load");
                    var rows = Forms.Field<ListView>(details, "listRemote");
                    // The rows are filled asynchronously, so messages are pumped until the first
                    // one shows up.
                    PumpUntil(() => rows.Items.Count > 0);
                    Func<string[]> versions = () => rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
                    // Column 3 numbers the versions, 0 the newest and the highest the oldest.
                    Assert.Equal(new[] { "0 (Most Recent)", "1", "2 (Oldest)" }, versions());

                    // No names, so every row is deselected before sorting.
                    Select(rows);
                    // The first click on column 3 leaves the ascending order as it is; the second
                    // click reverses it.
                    Forms.Call(details, "listRemote_ColumnClick", null, new ColumnClickEventArgs(3));
                    Assert.Equal(new[] { "0 (Most Recent)", "1", "2 (Oldest)" }, versions());
                    Forms.Call(details, "listRemote_ColumnClick", null, new ColumnClickEventArgs(3));
                    Assert.Equal(new[] { "2 (Oldest)", "1", "0 (Most Recent)" }, versions());

                    // Picking the middle row and pressing Restore sets triggerdownload and gives
                    // its version as the text "1".
                    rows.Items[1].Selected = true;
                    Forms.Call(details, "btnrestore_Click");
                    Assert.True(details.triggerdownload);
                    Assert.Equal("1", details.triggerdownloadversion);
                }
            }
        }
    }
}
