/*
 * Restores files and folders picked in a remote FTP listing, downloading each encrypted item into
 * a staging folder and extracting it into a local tree rooted at downloaddir. A one-shot timer
 * calls triggerDownload, which splits the selection into static file and folder lists and starts
 * the background worker; each worker run handles the last entry of one list, and the completion
 * handler removes that entry and starts the worker again until both lists are empty. Files stored
 * as a base copy plus delta parts are gathered into filewithpartsdl and rebuilt afterwards by
 * downloadfileswithParts. The worker writes progress into the livestatus strings and two counters,
 * which the status timer copies onto the labels on the UI thread. Every step moves the shared
 * _ftp.CurrentDirectory, so code that changes it waits on IsBusy and puts it back before the next
 * step.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Backup;
using Backup.Settings;
using Ionic.Zip;
using KellermanSoftware.NetFtpLibrary;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using Directory = Alphaleonis.Win32.Filesystem.Directory;

namespace Restore
{
    public partial class ProgressForm : Form
    {
        /// <summary>
        /// File names from the current remote folder, consumed from the end: each worker run takes
        /// the last entry, and backgroundWorker1_RunWorkerCompleted removes it before the next run.
        /// </summary>
        public static List<string> selectedfiles = new List<string>();
        /// <summary>
        /// Folder names from the current remote folder, consumed from the end like selectedfiles,
        /// but only after selectedfiles is empty.
        /// </summary>
        public static List<string> selectedDirs = new List<string>();
        /// <summary>
        /// Shared FTP client; its CurrentDirectory is relative state that every listing, existence
        /// check and download below depends on.
        /// </summary>
        public FTP _ftp;
        BackupManager _backupManager;
        /// <summary>
        /// Set just before each transfer starts and cleared by the transfer-complete handler.
        /// </summary>
        public bool isDownloading = false;
        /// <summary>
        /// Cancel flag set by the Cancel button, by failed folder listings and by a declined or
        /// empty encryption key; the download loops, the status timer and the completion handler
        /// all check it.
        /// </summary>
        bool triggerclose = false;
        String curFile = "";
        public ListView lstremote;
        /// <summary>
        /// Count of items expected to arrive, raised per listed file and per extra file fetched for
        /// delta rebuilds; compared with filesDownloaded at the end to choose the result message.
        /// </summary>
        int totalFiles = 0;
        /// <summary>
        /// Raised per finished transfer and per file skipped because it already exists or is
        /// rebuilt later from parts, and lowered when decryption fails, so it balances against
        /// totalFiles.
        /// </summary>
        int filesDownloaded = 0;
        /// <summary>
        /// Full remote paths (folder plus name) of files known to have parts files; filled by the
        /// creator of this form and read only in the single-file path of the worker.
        /// </summary>
        public List<string> filewithparts = new List<string>();
        /// <summary>
        /// Remote paths (folder plus name) of files that must be rebuilt from a base copy plus
        /// delta parts; downloadfileswithParts walks the whole list after the plain downloads.
        /// </summary>
        public List<string> filewithpartsdl = new List<string>();
        /// <summary>
        /// Staging folder for encrypted downloads, which are named by an MD5 of their remote path;
        /// it also holds the _resource and _deltas work folders and receives the log.
        /// </summary>
        public string tempdownloaddir = "";
        /// <summary>
        /// Root of the restored tree; every output path is this folder plus the computer folder
        /// name, the version text and the remote sub-path.
        /// </summary>
        public string downloaddir = "";
        public int versionnumber = 0; // 0 means current version
        /// <summary>
        /// Appended after a space to the computer folder name in every output path, so restores of
        /// different versions land in separate local folders.
        /// </summary>
        public string versiontext = "";
        /// <summary>
        /// Staging file name of the most recent download, set by myftp_downloadfile and read by the
        /// caller right after it, so a download and its matching decryptFile or ReadAllLines must
        /// stay back to back.
        /// </summary>
        String remotenamemd5 = "";
        /// <summary>
        /// Remote folder that was current when the restore started; the worker and the completion
        /// handler return the FTP client to it after each pass.
        /// </summary>
        string startingDirectory = "";
        DateTime restorestart;
        /// <summary>
        /// Set when a requested .V version could not be found and a newer copy was used; adds a
        /// note to the final message.
        /// </summary>
        bool requestedunavailableversion = false;
        /// <summary>
        /// Status strings written by transfer events and the worker and read by the status timer on
        /// the UI thread: slot 0 bytes sent, 1 bytes left, 2 peak kB/s, 3 elapsed time, 4 status
        /// line, 7 percent for the progress bar.
        /// </summary>
        String[] livestatus = new String[8];
        /// <summary>
        /// Records whether the last worker run handled a file ("file") or a folder ("directory"),
        /// so the completion handler removes the entry from the list that run actually used.
        /// </summary>
        private string lastdltypeprocessed = "";

        public ProgressForm()
        {
            InitializeComponent();
            // Gives the progress-bar slot a numeric value before any transfer has reported, since
            // the status timer converts it with Convert.ToInt32.
            livestatus[7] = "0";
        }

        /// <summary>
        /// Called by the FTP client when a transfer ends; it is attached and detached around each
        /// single download in myftp_downloadfile, so each finished transfer adds one to
        /// filesDownloaded.
        /// </summary>
        public void ftp_TransferCompleteEvent(object sender, TransferCompletedEventArgs e)
        {
            try
            {
                filesDownloaded++;
                isDownloading = false;


            }
            catch
            {
            }


        }
        /// <summary>
        /// Called from the FTP client during a transfer and only stores strings; the status timer
        /// moves them onto the controls on the UI thread.
        /// </summary>
        public void ftp_ProgressEvent(object sender, TransferProgressChangedEventArgs e)
        {
            // Remaining bytes and percent are updated only when the total size is known; otherwise
            // the previous values stay on screen.
            if (e.TotalBytesToTransfer > 0)
            {
                livestatus[1] = (e.TotalBytesToTransfer - e.BytesTransferred) + "";
                livestatus[7] = e.ProgressPercentage + "";
            }
            livestatus[0] = e.BytesTransferred + "";
            livestatus[2] = _ftp.KiloBytePeak.ToString("n2");

        }

        /// <summary>
        /// Only asks for confirmation and raises triggerclose; the transfer is actually stopped by
        /// the status timer, the download loops or FormClosing when they next see the flag.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure?", "Cancel?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                btnClose.Enabled = false;
                triggerclose = true;
            }

        }

        /// <summary>
        /// Stops any running transfer when the form closes after a cancel request.
        /// </summary>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (triggerclose)
            {
                _ftp.Cancel();
            }

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Splits the selected rows of lstremote by image index, records the computer folder when a
        /// computer row is chosen, and starts the worker; the static lists are cleared first
        /// because they outlive this form.
        /// </summary>
        public void triggerDownload()
        {
            selectedfiles.Clear();
            selectedDirs.Clear();
            for (int i = 0; i < lstremote.SelectedItems.Count; i++)
            {
                // Image index 1 is skipped, 0 and 6 are treated as folders and every other index
                // as a file.
                if (lstremote.SelectedItems[i].ImageIndex == 1) //Up
                {

                }
                else if (lstremote.SelectedItems[i].ImageIndex > 1 && lstremote.SelectedItems[i].ImageIndex != 6) // Files
                {
                    selectedfiles.Add(lstremote.SelectedItems[i].Text);
                }
                else if (lstremote.SelectedItems[i].ImageIndex == 0 || lstremote.SelectedItems[i].ImageIndex == 6) //Directories
                {
                    // Index 6 marks a computer folder; its remote path becomes
                    // Program.computername, which all later output and version paths are built
                    // from.
                    if (lstremote.SelectedItems[i].ImageIndex == 6)

                    {
                        // The check counts all selected rows, so selecting a computer row together
                        // with anything else ends the session.
                        if (lstremote.SelectedItems.Count > 1) // only one computer can be restored for now
                        {
                            MessageBox.Show("Only one computer can be restored per session. Please select only one computer and try again");
                            Close();
                            return;
                        }
                        else
                            Program.computername = _ftp.CurrentDirectory + lstremote.SelectedItems[i].Text + "/";

                    }
                    selectedDirs.Add(lstremote.SelectedItems[i].Text);


                }
            }
            // With nothing usable selected, for example only the index 1 row, the form reports it
            // and closes without starting the worker.
            if (selectedDirs.Count > 0 || selectedfiles.Count > 0)
            {

                Program.myftp_checkconnection(_ftp);
                Program.logThis("Restore Start", tempdownloaddir);
                // Recorded before the worker starts, because every pass changes CurrentDirectory
                // and returns here afterwards.
                startingDirectory = _ftp.CurrentDirectory;
                restorestart = DateTime.Now;
                timerstatus.Enabled = true;
                // Starts the status timer's elapsed clock and the first worker run; later runs are
                // started from backgroundWorker1_RunWorkerCompleted.
                backgroundWorker1.RunWorkerAsync();

            }
            else
            {
                MessageBox.Show("You must select an item to restore");
                Close();
            }
        }

        /// <summary>
        /// Downloads one remote folder tree: on the first call the files directly in sDir, then for
        /// every subfolder its files, followed by a recursive call on that subfolder with firstrun
        /// false. Each deeper call skips its own files because the caller's loop already handled
        /// them. Files with parts are only queued in filewithpartsdl here and rebuilt later by
        /// downloadfileswithParts.
        /// </summary>
        public void myftp_downloaddirrecursive(string sDir, bool firstrun = false)
        {
            try
            {
                if (triggerclose)
                {
                    _ftp.Cancel();
                    return;
                }
                // Only the top call lists sDir itself; recursive calls receive folders whose files
                // the parent loop has already fetched.
                if (firstrun)
                {
                    List<string> files = ftp_getfiles(sDir);
                    foreach (var a in files)
                    {
                        var sDirorg = sDir + "/";
                        // Builds the local path by replacing the first remote segment with the
                        // computer folder plus version text. If computername is "/PC1/",
                        // versiontext "v2" and sDir "/PC1/Docs", the segments "PC1","Docs" give
                        // "/PC1 v2/Docs/", which becomes downloaddir + "PC1 v2\Docs\" + the file
                        // name.
                        string cdir = Program.computername.TrimEnd('/') + " " + versiontext + "/";
                        String[] dirindibackup = sDirorg.Split('/');
                        string dirchange = "";
                        for (int i = 1; i < dirindibackup.Length - 1; i++)
                        {
                            if (i == 1) // Computername is already at the end
                            {
                                dirchange = dirchange + cdir;
                            }
                            else
                                dirchange = dirchange + dirindibackup[i] + "/";

                        }
                        dirchange = dirchange.Replace("/", Path.DirectorySeparator);

                        char[] trimchar = Path.DirectorySeparator.ToCharArray();
                        dirchange = downloaddir + dirchange.TrimStart(trimchar) + a;
                        // A file already present locally is counted as done without downloading,
                        // which lets a rerun after an error continue where it stopped.
                        if (!File.Exists(dirchange))
                        {
                            // Files in filewithpartsdl were added by ftp_getfiles when a parts
                            // file sat next to them; they are counted now because the parts pass
                            // counts its own downloads.
                            if (!filewithpartsdl.Contains(_ftp.CurrentDirectory + a))
                            {
                                if (versionnumber > 0)
                                {
                                    // myftp_getversion returns a ".V<n>" name found in the version
                                    // tree, or an empty string when it queued the file for a parts
                                    // rebuild or found no such version.
                                    var voutput = myftp_getversion(sDirorg + a);
                                    if (voutput.Length > 0)
                                    {
                                        myftp_downloadfile(voutput);
                                        decryptFile(remotenamemd5, voutput, dirchange);
                                        // On success myftp_getversion leaves CurrentDirectory in
                                        // the version tree, where the .V file was downloaded, so
                                        // it is moved back before the next file in this folder.
                                        _ftp.CurrentDirectory = sDirorg;
                                        while (_ftp.IsBusy) Thread.Sleep(100);
                                    }
                                    else // not sure why voutput is empty, but doing this just incase
                                    {
                                        // myftp_getversion may just have added this file to
                                        // filewithpartsdl, and this check then leaves it to the
                                        // parts pass instead of downloading the current copy.
                                        if (!filewithpartsdl.Contains(_ftp.CurrentDirectory + a))
                                        {
                                            myftp_downloadfile(a);
                                            decryptFile(remotenamemd5, a, dirchange);
                                        }
                                    }
                                }
                                else
                                {
                                    myftp_downloadfile(a);
                                    decryptFile(remotenamemd5, a, dirchange);
                                }
                            }
                            else
                                filesDownloaded++;
                        }
                        else
                            filesDownloaded++;
                    }

                }
                // ftp_getsubdirs changes CurrentDirectory to sDir, and each ftp_getfiles call
                // below then moves it into the subfolder.
                List<string> dirs = ftp_getsubdirs(sDir);
                foreach (var dir in dirs)
                {
                    var sDirorg = sDir + "/";
                    // Listing the subfolder also adds its files to totalFiles and queues any
                    // parts-backed files.
                    List<string> files = ftp_getfiles(sDirorg + dir);
                    foreach (var a in files)
                    {
                        var sDirorg2 = sDirorg + dir + "/";
                        string cdir = Program.computername.TrimEnd('/') + " " + versiontext + "/";
                        String[] dirindibackup = sDirorg2.Split('/');
                        string dirchange = "";
                        for (int i = 1; i < dirindibackup.Length - 1; i++)
                        {
                            if (i == 1) // Computername is already at the end
                            {
                                dirchange = dirchange + cdir;
                            }
                            else
                                dirchange = dirchange + dirindibackup[i] + "/";


                        }
                        dirchange = dirchange.Replace("/", Path.DirectorySeparator);

                        char[] trimchar = Path.DirectorySeparator.ToCharArray();
                        dirchange = downloaddir + dirchange.TrimStart(trimchar) + a;


                        if (!File.Exists(dirchange))
                        {
                            if (!filewithpartsdl.Contains(_ftp.CurrentDirectory + a))
                            {
                                if (versionnumber > 0)
                                {
                                    var voutput = myftp_getversion(sDirorg2 + a);
                                    if (voutput.Length > 0)
                                    {
                                        myftp_downloadfile(voutput);
                                        decryptFile(remotenamemd5, voutput, dirchange);
                                        _ftp.CurrentDirectory = sDirorg2;
                                        while (_ftp.IsBusy) Thread.Sleep(100);
                                    }
                                    else // not sure why voutput is empty, but doing this just incase
                                    {
                                        if (!filewithpartsdl.Contains(_ftp.CurrentDirectory + a))
                                        {
                                            myftp_downloadfile(a);
                                            decryptFile(remotenamemd5, a, dirchange);
                                        }
                                    }

                                }
                                else
                                {
                                    myftp_downloadfile(a);
                                    decryptFile(remotenamemd5, a, dirchange);
                                }
                            }
                            else
                                filesDownloaded++;
                        }
                        else
                            filesDownloaded++;
                    }
                    // Recursion descends into the subfolder whose files were just handled;
                    // firstrun stays false so those files are not fetched twice.
                    myftp_downloaddirrecursive(sDirorg + dir);
                }
            }
            catch (System.Exception e)
            {
                // An error ends this folder's traversal; a parent call continues with its next
                // subfolder, and files already restored are skipped on a later run.
                Program.logThis("Error during download: ", tempdownloaddir);
                MessageBox.Show("Error during download. " + e.Message + " try again. We will continue where we left off");
            }
        }

        /// <summary>
        /// Lists the subfolder names of dir and leaves CurrentDirectory set to dir + "/". On
        /// failure it shows the error, raises triggerclose and returns whatever was collected so
        /// far.
        /// </summary>
        private List<string> ftp_getsubdirs(string dir)
        {
            List<string> tempdirs = new List<string>();
            try
            {
                _ftp.CurrentDirectory = dir + "/";
                List<FTPFileInfo> ftpfileInfo = _ftp.GetDirectoryListing();
                while (_ftp.IsBusy) Thread.Sleep(100);
                foreach (FTPFileInfo item in ftpfileInfo)
                {
                    if (item.IsDirectory == true && item.FileName != ".." && item.FileName != ".")
                    {
                        string[] processdir = _ftp.CurrentDirectory.Split('/');
                        // A path of three segments, such as "/PC1/", is a computer's top folder;
                        // the _mavbkparts, _temp and _vs folders there are skipped.
                        if (processdir.Length == 3)
                        {
                            if (item.FileName == "_mavbkparts" || item.FileName == "_temp" || item.FileName == "_vs")
                                continue;


                        }
                        tempdirs.Add(item.FileName);


                    }

                }
                return tempdirs;
            }
            catch (System.Exception E)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + E.Message);
                // Raising the flag makes the download loops cancel and the status timer close the
                // form.
                triggerclose = true;
                return tempdirs;
            }
        }

        /// <summary>
        /// Lists the plain files of dir, adding each to totalFiles, and leaves CurrentDirectory set
        /// to dir + "/". The .obpxml files are skipped, and each .obprts file queues its base file
        /// for the parts pass instead of being returned.
        /// </summary>
        private List<string> ftp_getfiles(string dir)
        {
            List<string> tempfiles = new List<string>();
            try
            {
                _ftp.CurrentDirectory = dir + "/";
                List<FTPFileInfo> ftpfileInfo = _ftp.GetDirectoryListing();
                while (_ftp.IsBusy) Thread.Sleep(100);
                foreach (FTPFileInfo item in ftpfileInfo)
                {
                    if (item.IsDirectory == false)
                    {
                        if (Path.GetExtension(item.FileName) == ".obpxml") continue; // dont process xml
                        // A name such as "report.doc.obprts" queues CurrentDirectory +
                        // "report.doc"; the base file itself is still returned by this listing and
                        // skipped later by its filewithpartsdl check.
                        if (Path.GetExtension(item.FileName) == ".obprts")
                        {
                            string remotepartsfile = Path.GetFileNameWithoutExtension(item.FileName);
                            if (!filewithpartsdl.Contains(_ftp.CurrentDirectory + remotepartsfile))
                                filewithpartsdl.Add(_ftp.CurrentDirectory + remotepartsfile);

                            continue; // we add parts files already
                        }
                        tempfiles.Add(item.FileName);
                        // Counted before the download so that skipped, failed and finished files
                        // can be balanced against it at the end.
                        totalFiles++;

                    }

                }

                return tempfiles;
            }
            catch (System.Exception E)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + E.Message);
                triggerclose = true;
                return tempfiles;
            }
        }

        /// <summary>
        /// Looks for the requested version of one remote file in the matching folder under
        /// computername + "_vs/". Returns the ".V&lt;n&gt;" name when that file exists, or an empty
        /// string when a versioned parts file exists (file queued for rebuild) or neither exists
        /// (falls back to the current copy).
        /// </summary>
        private string myftp_getversion(string filelocation)
        {
            try
            {
                var originaldir = _ftp.CurrentDirectory;
                string[] processversiondir = Path.GetDirectoryName(filelocation).Split('/');
                string remotename = Path.GetFileName(filelocation);

                string versionremotefile = remotename + ".V" + versionnumber;
                string partsfile_wversion = remotename + ".V" + versionnumber + ".obprts";

                // GET PARTS FILE FOR THIS VERSION FIRST
                string tocheckpartsdirfordownload = "";
                // The first path segment is replaced by computername + "_vs/" and the remaining
                // segments are appended, mirroring the backup folder inside the version tree.
                for (int ic = 1; ic < processversiondir.Length; ic++)
                {
                    if (ic == 1) // Computername already in there do not duplicate
                    {
                        tocheckpartsdirfordownload = tocheckpartsdirfordownload + Program.computername + "_vs/";
                    }
                    else
                        tocheckpartsdirfordownload = tocheckpartsdirfordownload + processversiondir[ic] + "/";

                }
                _ftp.CurrentDirectory = tocheckpartsdirfordownload;
                while (_ftp.IsBusy) Thread.Sleep(100);
                // A versioned parts file means this version is stored as deltas, so the file is
                // left to downloadfileswithParts.
                if (_ftp.FileExists(_ftp.CurrentDirectory + partsfile_wversion))
                {
                    filewithpartsdl.Add(originaldir + remotename);
                    _ftp.CurrentDirectory = originaldir;
                    while (_ftp.IsBusy) Thread.Sleep(100);
                    // The listing already counted this file, and the parts pass counts its own
                    // downloads, so the count is taken back here.
                    totalFiles--;
                    return "";

                }
                else if (_ftp.FileExists(versionremotefile))
                    return versionremotefile;
                else
                {
                    // The requested version is missing; CurrentDirectory is restored, the empty
                    // result makes the caller fetch the current copy, and the flag adds a note to
                    // the final message.
                    _ftp.CurrentDirectory = originaldir;
                    while (_ftp.IsBusy) Thread.Sleep(100);
                    requestedunavailableversion = true;
                    return "";
                }
            }
            catch (Exception e2)
            {
                // On error the file is treated as having no version and the current copy is
                // fetched by the caller.
                Program.logThis("Warning getting file version: " + filelocation + " " + e2.Message, tempdownloaddir);
            }
            return "";
        }

        /// <summary>
        /// Downloads remotename from CurrentDirectory into tempdownloaddir under an MD5 of its
        /// remote path and blocks until the client is idle. The same staging name on a rerun lets
        /// an interrupted transfer resume instead of starting over.
        /// </summary>
        private void myftp_downloadfile(String remotename)
        {
            if (triggerclose) { _ftp.Cancel(); return; }

            Program.myftp_checkconnection(_ftp);
            // The hash covers CurrentDirectory plus the name, so the same file name in different
            // remote folders gets separate staging files.
            remotenamemd5 = Program.MD5Hash(_ftp.CurrentDirectory + remotename);
            // A staging file left by an earlier attempt is resumed from its current length.
            if (File.Exists(tempdownloaddir + remotenamemd5))
            {
                isDownloading = true;
                // Handlers are attached only for this transfer, so progress and completion counts
                // come from this file alone.
                _ftp.FileProgressEvent += new FTP.TransferProgressChangedEventHandler(ftp_ProgressEvent);
                _ftp.TransferCompleteEvent += new FTP.TransferCompleteEventHandler(ftp_TransferCompleteEvent);
                _ftp.ResumeDownloadFileAsync(tempdownloaddir + remotenamemd5, remotename);
                while (_ftp.IsBusy) { Thread.Sleep(100); }
                // Removing a freshly created delegate works because delegates compare equal when
                // they have the same target and method.
                _ftp.FileProgressEvent -= new FTP.TransferProgressChangedEventHandler(ftp_ProgressEvent);
                _ftp.TransferCompleteEvent -= new FTP.TransferCompleteEventHandler(ftp_TransferCompleteEvent);
            }
            else
            {

                isDownloading = true;
                _ftp.FileProgressEvent += new FTP.TransferProgressChangedEventHandler(ftp_ProgressEvent);
                _ftp.TransferCompleteEvent += new FTP.TransferCompleteEventHandler(ftp_TransferCompleteEvent);
                _ftp.DownloadFileAsync(tempdownloaddir + remotenamemd5, remotename);
                while (_ftp.IsBusy) { Thread.Sleep(100); }
                _ftp.FileProgressEvent -= new FTP.TransferProgressChangedEventHandler(ftp_ProgressEvent);
                _ftp.TransferCompleteEvent -= new FTP.TransferCompleteEventHandler(ftp_TransferCompleteEvent);
            }
        }

        /// <summary>
        /// Opens the staged download fname as a password-protected zip, extracts each entry with
        /// Program.encryptionKey into tempdownloaddir and moves it to destination, then deletes the
        /// zip. A wrong key prompts for a new one and retries; any other failure is logged and
        /// takes back the transfer count.
        /// </summary>
        void decryptFile(String fname, String realname, string destination)
        {
            // Kept because fname is prefixed with the staging folder below, and the retry after a
            // new key needs the bare name.
            String fnameoriginal = fname;
            try
            {
                fname = tempdownloaddir + fname;

                livestatus[4] = "Decrypting Data. Please Wait...";
                using (ZipFile zip = ZipFile.Read(fname))
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Entries whose names resolve outside the staging folder are logged and
                        // skipped, so a name such as "..\x" cannot write beyond it.
                        if (!isInsideTempDir(e.FileName))
                        {
                            Program.logThis("Error during decryption: " + realname + " invalid entry name " + e.FileName, tempdownloaddir);
                            continue;
                        }
                        String tempname = tempdownloaddir + e.FileName;
                        // A leftover file from an earlier attempt is removed first so extraction
                        // starts from a fresh copy.
                        if (File.Exists(tempname))
                        {
                            try
                            {
                                File.Delete(tempname, true);
                            }
                            catch { }

                        }
                        // The key is read from Program.encryptionKey on each call, so a key
                        // entered after a failed attempt is used by every later file.
                        e.ExtractWithPassword(tempdownloaddir, Program.encryptionKey);

                        if (!Directory.Exists(Path.GetDirectoryName(destination)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(destination));
                        }
                        try
                        {
                            // Moving rather than copying leaves nothing from this entry in the
                            // staging folder.
                            File.Move(tempdownloaddir + e.FileName, destination); // decrypted file
                        }
                        catch (System.Exception e2)
                        {
                            Program.logThis("Error during decryption: " + realname + " " + e2.Message, tempdownloaddir);
                        }

                    }
                }
                try
                {
                    // The encrypted download is removed only after all entries are handled.
                    File.Delete(fname, true);
                }
                catch
                {
                    Program.logThis("Unable to delete temporary file: " + fname, tempdownloaddir);
                }
                livestatus[4] = "";


            }
            catch (BadPasswordException)
            {
                // The user may enter a key by hand; declining or entering nothing raises
                // triggerclose and cancels the restore.
                if (MessageBox.Show("The encryption key to decrypt your backup is not working. Would you like to try and enter the encryption key manually?", "Invalid Encryption Key", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    var myform = new frmenterkey();
                    myform.ShowDialog();
                    var passwordEntered = myform.pwordEntered;
                    myform.Dispose();
                    if (passwordEntered.Length > 0)
                    {
                        Program.encryptionKey = passwordEntered;

                        // Retries with the new key, which itself may lead to another prompt if the
                        // key is still wrong.
                        decryptFile(fnameoriginal, realname, destination);
                    }
                    else
                        triggerclose = true;
                }
                else
                    triggerclose = true;
            }
            catch (System.Exception e)
            {
                // The transfer was counted as done, but no file came of it.
                filesDownloaded--;
                Program.logThis("Decryption Error: " + e.Message, tempdownloaddir);
            }
        }


        /// <summary>
        /// Runs on the worker thread and handles one item per run: the last selected file if any
        /// remain, otherwise the last selected folder. It blocks on the FTP client throughout, and
        /// the completion handler starts the next run.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Files are handled before folders; while selectedfiles has entries, no folder is
            // processed.
            if (selectedfiles.Count > 0)
            {
                lastdltypeprocessed = "file";
                // We swap this to our local directory
                String[] ftpdirtocheck = _ftp.CurrentDirectory.Split('/');
                // Builds the matching version-tree path from CurrentDirectory, with the first
                // segment replaced by computername + "_vs/", to test filewithparts for the
                // versioned copy.
                string dirfilepartcheck = "";
                for (int i = 1; i < ftpdirtocheck.Length - 1; i++)
                {

                    if (i == 1)
                        dirfilepartcheck = dirfilepartcheck + Program.computername + "_vs/";
                    else
                        dirfilepartcheck = dirfilepartcheck + ftpdirtocheck[i] + "/";

                }
                // A file listed with parts under its own folder is rebuilt through the parts pass
                // rather than downloaded directly.
                if (filewithparts.Contains(_ftp.CurrentDirectory + selectedfiles[selectedfiles.Count - 1]))
                {
                    filewithpartsdl.Add(_ftp.CurrentDirectory + selectedfiles[selectedfiles.Count - 1]);
                    downloadfileswithParts();
                    _ftp.CurrentDirectory = startingDirectory;
                    while (_ftp.IsBusy) Thread.Sleep(100);
                }

                else if (filewithparts.Contains(dirfilepartcheck + selectedfiles[selectedfiles.Count - 1]) && versionnumber > 0)
                {
                    // For an older version, a parts entry under the version tree also sends the
                    // file through the parts pass; the queued path uses the normal folder so the
                    // pass can find its base file.
                    filewithpartsdl.Add(_ftp.CurrentDirectory + selectedfiles[selectedfiles.Count - 1]);
                    downloadfileswithParts();
                    _ftp.CurrentDirectory = startingDirectory;
                    while (_ftp.IsBusy) Thread.Sleep(100);
                }
                else
                {
                    // A single selected file was never counted by a listing, so it is counted
                    // here.
                    totalFiles++;
                    string cdir = Program.computername.TrimEnd('/') + " " + versiontext + "/";
                    String[] dirindibackup = _ftp.CurrentDirectory.Split('/');
                    string dirchange = "";
                    for (int i = 1; i < dirindibackup.Length - 1; i++)
                    {
                        if (i == 1) // Computername is already at the end
                        {
                            dirchange = dirchange + cdir;
                        }
                        else
                            dirchange = dirchange + dirindibackup[i] + "/";

                    }
                    dirchange = dirchange.Replace("/", Path.DirectorySeparator);

                    char[] trimchar = Path.DirectorySeparator.ToCharArray();
                    dirchange = downloaddir + dirchange.TrimStart(trimchar) + selectedfiles[selectedfiles.Count - 1];
                    if (!File.Exists(dirchange))
                    {


                        if (versionnumber > 0)
                        {
                            // myftp_getversion may leave CurrentDirectory in the version tree, so
                            // the folder is saved and restored after the versioned download.
                            var ftpdirreset = _ftp.CurrentDirectory;
                            var voutput = myftp_getversion(_ftp.CurrentDirectory + selectedfiles[selectedfiles.Count - 1]);
                            if (voutput.Length > 0)
                            {
                                myftp_downloadfile(voutput);
                                decryptFile(remotenamemd5, voutput, dirchange);
                                _ftp.CurrentDirectory = ftpdirreset;
                                while (_ftp.IsBusy) Thread.Sleep(100);
                            }
                            else
                            {
                                // Falls back to the current copy when the version was missing or
                                // when myftp_getversion queued the file for a parts rebuild.
                                myftp_downloadfile(selectedfiles[selectedfiles.Count - 1]);
                                decryptFile(remotenamemd5, selectedfiles[selectedfiles.Count - 1], dirchange);
                            }
                        }
                        else
                        {
                            myftp_downloadfile(selectedfiles[selectedfiles.Count - 1]);
                            decryptFile(remotenamemd5, selectedfiles[selectedfiles.Count - 1], dirchange);
                        }
                    }
                    else
                        filesDownloaded++;
                }
            }
            else
            if (selectedDirs.Count > 0)
            {
                lastdltypeprocessed = "directory";
                while (_ftp.IsBusy) Thread.Sleep(100);
                // The recursive download handles plain files and collects parts-backed files; the
                // parts pass runs only after the whole tree is listed.
                myftp_downloaddirrecursive(startingDirectory + selectedDirs[selectedDirs.Count - 1], true);
                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
                // Rebuilds every file queued during the traversal, starting from the original
                // folder.
                downloadfileswithParts(); // first we need to download all files with parts
                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Rebuilds each file in filewithpartsdl from a base copy plus delta part files, using the
        /// _resource and _deltas work folders under the staging folder. For a version request it
        /// reads the parts files to choose which base copy to fetch and how many parts to apply;
        /// otherwise dlpartfilecurrentversion rebuilds the current copy. Any exception ends the
        /// whole pass.
        /// </summary>
        private void downloadfileswithParts()
        {
            try
            {
                if (filewithpartsdl.Count > 0)
                {
                    if (!Directory.Exists(tempdownloaddir + "_resource"))
                    {
                        Directory.CreateDirectory(tempdownloaddir + "_resource");
                    }
                    if (!Directory.Exists(tempdownloaddir + "_deltas"))
                    {
                        Directory.CreateDirectory(tempdownloaddir + "_deltas");
                    }
                    // Both work folders are emptied before the loop so parts from an earlier run
                    // cannot be mixed into this rebuild.
                    cleanupresourcedir();
                    cleanupprtsdir();
                    foreach (var f in filewithpartsdl)
                    {
                        // Entries inside the version tree are skipped; only paths in the normal
                        // backup folders are rebuilt.
                        if (f.Contains(Program.computername + "_vs/")) continue;

                        String dir = Path.GetDirectoryName(f);
                        String filename = Path.GetFileName(f);
                        String partsfile = f + ".obprts";
                        String xmlfile = f + ".obpxml";
                        String localxmlfile = tempdownloaddir + "_resource\\" + filename + ".obpxml"; // Filename of the XML File we produce
                        String localdeltafile = tempdownloaddir + "_resource\\" + filename + ".delta"; // filename of our delta file
                        _ftp.CurrentDirectory = dir;
                        while (_ftp.IsBusy) Thread.Sleep(100);

                        // we find all versions avaialbe in our version dir. So we know what changes we applied

                        string cdir = Program.computername.TrimEnd('/') + " " + versiontext + "/";
                        // dirchangevs becomes the local output path as in the other download
                        // paths, and dirchangepr the same folder inside computername + "_vs/",
                        // where the older versioned parts files are kept.
                        String[] ftpdirchange = _ftp.CurrentDirectory.Split('/');
                        string dirchangevs = "";
                        string dirchangepr = "";
                        for (int i = 1; i < ftpdirchange.Length - 1; i++)
                        {
                            if (i == 1) // Computername is already at the end
                            {
                                dirchangevs = dirchangevs + cdir;
                                dirchangepr = Program.computername + "_vs/";
                            }
                            else
                            {
                                dirchangevs = dirchangevs + ftpdirchange[i] + "/";
                                dirchangepr = dirchangepr + ftpdirchange[i] + "/";
                            }
                        }
                        dirchangevs = dirchangevs.Replace("/", Path.DirectorySeparator);

                        char[] trimchar = Path.DirectorySeparator.ToCharArray();
                        dirchangevs = downloaddir + dirchangevs.TrimStart(trimchar) + filename; // final file output
                        if (versionnumber > 0)
                        {


                            // An existing output file is left alone, so entries kept from earlier
                            // worker runs are not rebuilt again.
                            if (!File.Exists(dirchangevs))
                            {
                                livestatus[4] = "Downloading delta information.." + filename;
                                int foundversion = 0;
                                int currentversiontouse = 0;
                                string downloadthisversion = "";
                                string downloadthispartsfile = "";
                                string downloadthisxmlfile = "";
                                string partsfilenomd5 = "";
                                //Check current version do we have a parts file?
                                if (_ftp.FileExists(partsfile))
                                {
                                    // Grab our PARTS file so we know where it is
                                    totalFiles++;
                                    myftp_downloadfile(partsfile);
                                    string[] lines = System.IO.File.ReadAllLines(tempdownloaddir + remotenamemd5);
                                    string[] lnParts = lines[1].Split('|');
                                    try
                                    {
                                        File.Delete(tempdownloaddir + remotenamemd5, true);
                                    }
                                    catch { }
                                    partsfilenomd5 = lnParts[3];
                                    currentversiontouse += Convert.ToInt32(lnParts[1]);
                                }

                                // If the current parts file holds fewer versions than requested,
                                // the version tree is searched for an older versioned parts file.
                                if (currentversiontouse < versionnumber)
                                {
                                    // find our next version
                                    if (_ftp.DirectoryExists(dirchangepr))
                                    {
                                        _ftp.CurrentDirectory = dirchangepr;
                                        while (_ftp.IsBusy) Thread.Sleep(100);
                                        // Stops at the first iv whose parts file brings
                                        // foundversion plus the summed count to the target. With
                                        // versionnumber 3 and a current count of 1, finding
                                        // "name.V1.obprts" with count 1 gives 2, and 1 + 2 = 3
                                        // stops the loop at V1. With no match foundversion ends at
                                        // versionnumber.
                                        for (int iv = 1; iv <= versionnumber; iv++)
                                        {

                                            foundversion = iv;
                                            var vremotename = filename + ".V" + iv;
                                            var vremotename2 = filename + ".V" + iv + ".obprts";
                                            if (_ftp.FileExists(vremotename2))
                                            {
                                                totalFiles++;
                                                // Grab our PARTS file so we know where it is
                                                myftp_downloadfile(vremotename2);
                                                string[] lines = System.IO.File.ReadAllLines(tempdownloaddir + remotenamemd5);
                                                string[] lnParts = lines[1].Split('|');
                                                try
                                                {
                                                    File.Delete(tempdownloaddir + remotenamemd5, true);
                                                }
                                                catch { }
                                                partsfilenomd5 = lnParts[3];
                                                currentversiontouse += Convert.ToInt32(lnParts[1]);
                                                if ((foundversion + currentversiontouse) >= versionnumber)
                                                    break;
                                            }
                                        }
                                        // The .V file from the version tree becomes the base copy
                                        // to download, with its own parts and xml files.
                                        downloadthisversion = filename + ".V" + foundversion;
                                        downloadthispartsfile = filename + ".V" + foundversion + ".obprts";
                                        downloadthisxmlfile = filename + ".V" + foundversion + ".obpxml";
                                    }
                                    else
                                    {
                                        downloadthisversion = filename;
                                        downloadthispartsfile = partsfile;
                                        downloadthisxmlfile = xmlfile;

                                    }

                                }
                                else
                                {
                                    downloadthisversion = filename;
                                    downloadthispartsfile = partsfile;
                                    downloadthisxmlfile = xmlfile;
                                }
                                // Negative values mean fewer versions exist than requested, so
                                // every available part is applied and the final message gets its
                                // note.
                                int totalprstoapply = currentversiontouse - versionnumber;

                                if (totalprstoapply < 0)
                                {
                                    requestedunavailableversion = true;
                                    totalprstoapply = currentversiontouse;
                                }
                                // METHODS FOR VERSIONING. 
                                // 1. We check our target version. Unless our current version number is 0
                                //    This tells us if we need to run additional Parts Files against our file.
                                //    Normally We would need to restore to the most current version. 
                                //    restore our original file and then apply as many parts files as it takes 
                                //    to restore to our .V number.
                                //    TO Accomplish this. we have several steps
                                // We download our ORIGINAL file in question. As well as the original MAV file
                                // We download all parts files needed to restore to our .V
                                // we even download the target .V version just in case we dont require a parts file.

                                totalFiles++;
                                // The chosen base copy is decrypted into the _resource folder as
                                // name.delta, the file that the parts are applied to.
                                myftp_downloadfile(downloadthisversion);
                                livestatus[4] = "";
                                decryptFile(remotenamemd5, filename, localdeltafile);
                                // The parts and xml files are checked in the current remote
                                // folder; without them the decrypted base copy becomes the output
                                // unchanged.
                                if (_ftp.FileExists(downloadthisxmlfile) && _ftp.FileExists(downloadthispartsfile))
                                {
                                    if (!removereadonlyFlag(localdeltafile))
                                    {
                                        MessageBox.Show("Error removing ReadOnly attribute. We will be unable to apply delta. Restore for this file has been aborted. Please try again");
                                        // Skips the move and cleanup for this file; the next
                                        // file's work begins with what this one left behind.
                                        continue;
                                    }


                                    totalFiles++;
                                    myftp_downloadfile(downloadthisxmlfile);
                                    decryptFile(remotenamemd5, filename + ".obpxml", localxmlfile);
                                    _ftp.CurrentDirectory = Program.computername + "_mavbkparts/";
                                    while (_ftp.IsBusy) Thread.Sleep(100);
                                    // we need all the changes now apply them individually
                                    var foundpatch = false;
                                    // foundversion stays 0 when the current parts file already
                                    // covered the request. With versionnumber 1 and a count of 3,
                                    // 3 - 1 = 2 parts (V1 and V2) are applied.
                                    if (foundversion == 0) // Found a POINTER to an older version.
                                    {
                                        totalprstoapply = currentversiontouse - versionnumber;
                                        if (totalprstoapply < 0)
                                        {
                                            requestedunavailableversion = true;
                                            totalprstoapply = currentversiontouse;
                                        }


                                    }
                                    else
                                    {
                                        // For a base taken from the version tree, with the earlier
                                        // example (count 2, foundversion 1, target 3), 2 + 1 - 3 =
                                        // 0 parts are applied.
                                        totalprstoapply = currentversiontouse + foundversion - versionnumber;
                                        if (totalprstoapply < 0)
                                        {
                                            requestedunavailableversion = true;
                                            totalprstoapply = currentversiontouse;
                                        }
                                    }
                                    // Part files are numbered from V1 in the computername +
                                    // "_mavbkparts/" folder; missing numbers are skipped.
                                    for (int iv = 1; iv <= totalprstoapply; iv++)
                                    {
                                        livestatus[4] = "Downloading delta information..";
                                        string remotepartfile = Program.computername + "_mavbkparts/" + partsfilenomd5 + ".V" + iv + ".obprt";
                                        string localpartfile = tempdownloaddir + "_deltas\\" + partsfilenomd5 + ".V" + iv + ".obprt";
                                        if (_ftp.FileExists(remotepartfile))
                                        {
                                            totalFiles++;
                                            myftp_downloadfile(remotepartfile);
                                            decryptFile(remotenamemd5, Path.GetFileName(remotepartfile), localpartfile);
                                            if (!removereadonlyFlag(localpartfile))
                                            {
                                                MessageBox.Show("Error removing ReadOnly attribute. We will be unable to apply delta. The version you requested restored may not be accurate. Please try again");
                                            }

                                            foundpatch = true;
                                        }
                                    }
                                    // Make a copy of our localdeltafile
                                    // Apply the Part Files
                                    if (foundpatch)
                                    {
                                        livestatus[4] = "Applying delta information..";
                                        String localfixeddeltafile = tempdownloaddir + "_resource\\" + filename + ".delta2";
                                        // The settings use a new timestamped file in _resource and
                                        // the decrypted xml; the manager then applies the parts in
                                        // _deltas to the delta file and writes name.delta2.
                                        BackupSettings config = new BackupSettings(tempdownloaddir + "_resource\\" + Program.ToUnixTimestamp(DateTime.Now) + ".xml", localxmlfile);
                                        _backupManager = new BackupManager(config);
                                        SaveConfigSettings(localdeltafile, tempdownloaddir + "_deltas\\", localfixeddeltafile);
                                        _backupManager.Patch(localfixeddeltafile);
                                    }
                                }
                                if (!Directory.Exists(Path.GetDirectoryName(dirchangevs)))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(dirchangevs));
                                }
                                // A patched .delta2 is preferred; if no patch ran, the unpatched
                                // base copy becomes the restored file.
                                if (File.Exists(tempdownloaddir + "_resource\\" + filename + ".delta2"))
                                {
                                    File.Move(tempdownloaddir + "_resource\\" + filename + ".delta2", dirchangevs); // decrypted file

                                }
                                else
                                {
                                    File.Move(tempdownloaddir + "_resource\\" + filename + ".delta", dirchangevs); // decrypted file
                                }
                                livestatus[4] = "";
                                cleanupresourcedir();
                                cleanupprtsdir();

                            }

                        }
                        else
                        {
                            dlpartfilecurrentversion(f);
                        }

                    }

                }
            }
            catch (System.Exception E)
            {
                // The status line keeps this text after the pass ends, since nothing later in the
                // pass clears it.
                livestatus[4] = "Restore Error! Please try again.";
                MessageBox.Show("Restore Error: " + E.Message);
            }
        }


        /// <summary>
        /// Returns true when entryName, resolved against the staging folder, stays inside it; any
        /// path error counts as outside.
        /// </summary>
        private bool isInsideTempDir(string entryName)
        {
            try
            {
                // An empty staging folder is treated as the process's current folder.
                string baseDir = Path.GetFullPath(string.IsNullOrEmpty(tempdownloaddir) ? "." : tempdownloaddir);
                // A trailing separator keeps a sibling such as "C:\tmp2" from matching a base of
                // "C:\tmp".
                baseDir = baseDir.TrimEnd('\\', '/') + Path.DirectorySeparator;
                string target = Path.GetFullPath(Path.Combine(baseDir, entryName));
                // Both sides are full paths by now, so "..\" segments are already resolved; the
                // comparison ignores case to match Windows file names.
                return target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the file exists, clearing its read-only bit first if set; returns
        /// false when it is missing or its attributes cannot be changed.
        /// </summary>
        bool removereadonlyFlag(string f)
        {
            try
            {
                if (File.Exists(f))
                {
                    var attributes = File.GetAttributes(f);

                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                        File.SetAttributes(f, attributes);
                    }
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// Clears the given bits, for example ReadOnly | Archive minus ReadOnly leaves Archive.
        /// </summary>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }
        /// <summary>
        /// Rebuilds the current version of one parts-backed file f: downloads the base copy into
        /// _resource as name.delta and, when parts and xml files exist, applies every part listed
        /// in the parts file before moving the result to the local output path.
        /// </summary>
        void dlpartfilecurrentversion(string f)
        {
            String dir = Path.GetDirectoryName(f);
            String filename = Path.GetFileName(f);
            String partsfile = f + ".obprts";
            String xmlfile = f + ".obpxml";
            String localxmlfile = tempdownloaddir + "_resource\\" + filename + ".obpxml"; // Filename of the XML File we produce
            String localdeltafile = tempdownloaddir + "_resource\\" + filename + ".delta"; // filename of our delta file
            _ftp.CurrentDirectory = dir;
            while (_ftp.IsBusy) Thread.Sleep(100);

            // we find all versions avaialbe in our version dir. So we know what changes we applied

            string cdir = Program.computername.TrimEnd('/') + " " + versiontext + "/";
            String[] ftpdirchange = _ftp.CurrentDirectory.Split('/');
            string dirchangevs = "";
            string dirchangepr = "";
            for (int i = 1; i < ftpdirchange.Length - 1; i++)
            {
                if (i == 1) // Computername is already at the end
                {
                    dirchangevs = dirchangevs + cdir;
                    dirchangepr = Program.computername + "_vs/";
                }
                else
                {
                    dirchangevs = dirchangevs + ftpdirchange[i] + "/";
                    dirchangepr = dirchangepr + ftpdirchange[i] + "/";
                }
            }
            dirchangevs = dirchangevs.Replace("/", Path.DirectorySeparator);

            char[] trimchar = Path.DirectorySeparator.ToCharArray();
            dirchangevs = downloaddir + dirchangevs.TrimStart(trimchar) + filename; // final file output

            // An existing output file means this entry was restored earlier, so nothing is
            // downloaded.
            if (!File.Exists(dirchangevs))
            {
                livestatus[4] = "Downloading delta information.." + filename;
                totalFiles++;
                myftp_downloadfile(f);
                decryptFile(remotenamemd5, filename, localdeltafile);

                // Without both the parts and xml files the base copy becomes the output unchanged.
                if (_ftp.FileExists(partsfile) && _ftp.FileExists(xmlfile))
                {
                    totalFiles++;
                    // Grab our PARTS file so we know where it is
                    myftp_downloadfile(partsfile);
                    string[] lines = System.IO.File.ReadAllLines(tempdownloaddir + remotenamemd5);
                    string[] lnParts = lines[1].Split('|');
                    try
                    {
                        File.Delete(tempdownloaddir + remotenamemd5, true);
                    }
                    catch { }
                    totalFiles++;
                    // Grab our XML File so we can start patching the delta
                    myftp_downloadfile(xmlfile);
                    decryptFile(remotenamemd5, filename + ".obpxml", localxmlfile);
                    livestatus[4] = "";

                    _ftp.CurrentDirectory = Program.computername + "_mavbkparts/";
                    while (_ftp.IsBusy) Thread.Sleep(100);
                    // Applies every listed part, V1 through the count, to reach the current
                    // version.
                    int totalver = Convert.ToInt32(lnParts[1]);
                    for (int i = 1; i <= totalver; i++)
                    {
                        livestatus[4] = "Downloading delta information..";
                        string remotepartfile = Program.computername + "_mavbkparts/" + lnParts[3] + ".V" + i + ".obprt";
                        string localpartfile = tempdownloaddir + "_deltas\\" + lnParts[3] + ".V" + i + ".obprt";
                        if (_ftp.FileExists(remotepartfile))
                        {
                            totalFiles++;
                            myftp_downloadfile(remotepartfile);
                            decryptFile(remotenamemd5, Path.GetFileName(remotepartfile), localpartfile);
                        }
                    }
                    // Make a copy of our localdeltafile
                    // Apply the Part Files
                    if (Convert.ToInt32(lnParts[1]) > 0)
                    {
                        // Patching runs only when the parts file lists at least one part;
                        // otherwise the plain .delta file is moved to the output below.
                        livestatus[4] = "Applying delta information..";
                        String localfixeddeltafile = tempdownloaddir + "_resource\\" + filename + ".delta2";
                        BackupSettings config = new BackupSettings(tempdownloaddir + "_resource\\" + Program.ToUnixTimestamp(DateTime.Now) + ".xml", localxmlfile);
                        _backupManager = new BackupManager(config);
                        SaveConfigSettings(localdeltafile, tempdownloaddir + "_deltas\\", localfixeddeltafile);
                        _backupManager.Patch(localfixeddeltafile);
                    }

                }
                if (!Directory.Exists(Path.GetDirectoryName(dirchangevs)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dirchangevs));
                }
                if (File.Exists(tempdownloaddir + "_resource\\" + filename + ".delta2"))
                {
                    File.Move(tempdownloaddir + "_resource\\" + filename + ".delta2", dirchangevs); // decrypted file
                }
                else
                {
                    File.Move(tempdownloaddir + "_resource\\" + filename + ".delta", dirchangevs); // decrypted file
                }
                livestatus[4] = "";
                cleanupresourcedir();
                cleanupprtsdir();

            }
        }


        /// <summary>
        /// Points the loaded settings at the base delta file (as both original and new file) and at
        /// the folder holding the part files, then saves them so Patch can read them.
        /// </summary>
        void SaveConfigSettings(String filename, String folderwithparts, String outputfile)
        {
            var config = _backupManager.ConfigSettings;

            config.OriginalFile = filename;
            config.BackupFolder = folderwithparts;
            config.NewFile = filename;
            config.prtfilename = "";
            _backupManager.SaveConfigSettings();
        }
        /// <summary>
        /// Removes every file in _resource, ignoring files that cannot be deleted.
        /// </summary>
        void cleanupresourcedir()
        {
            foreach (var file in Directory.EnumerateFiles(tempdownloaddir + "_resource\\", "*"))
            {
                try
                {
                    File.Delete(file, true);
                }
                catch { }
            }

        }
        /// <summary>
        /// Removes every file in _deltas; a failed delete propagates to the caller's catch and ends
        /// the parts pass.
        /// </summary>
        void cleanupprtsdir()
        {
            foreach (var file in Directory.EnumerateFiles(tempdownloaddir + "_deltas\\", "*"))
            {
                File.Delete(file, true);
            }
        }

        public String checkversiondirforpartsfile(String s)
        {
            return "";
        }
        /// <summary>
        /// Fires once after the form is shown: the timer is public so the creator can enable it
        /// after setting the fields, and it waits its 300 ms interval first.
        /// </summary>
        private void triggertimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the download is started only once.
            triggertimer.Enabled = false;
            triggerDownload();


        }

        /// <summary>
        /// Runs on the UI thread after each worker run: removes the item just handled, starts the
        /// worker again while items remain, and otherwise shows the final result.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancel or a fatal listing error closes the form without the summary.
            if (triggerclose)
            {
                Close();
                return;
            }
            if (selectedfiles.Count > 0)
            {
                // The run that just ended handled the last file only if it recorded "file", so the
                // list entry is removed only then.
                if (lastdltypeprocessed == "file")
                    selectedfiles.RemoveAt(selectedfiles.Count - 1);

                if (selectedfiles.Count > 0)
                {
                    // Each restart handles the next file from the end of the list; folders wait
                    // until all files are done.
                    backgroundWorker1.RunWorkerAsync();
                    return;
                }
            }
            // Folders are reached only once selectedfiles is empty.
            if (selectedDirs.Count > 0)
            {
                if (lastdltypeprocessed == "directory")
                    selectedDirs.RemoveAt(selectedDirs.Count - 1);

                if (selectedDirs.Count > 0)
                {
                    backgroundWorker1.RunWorkerAsync();
                    return;
                }
                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
            }

            // everything else is done when we are done
            string extra = "";
            // Any file served from a newer copy adds a note to whichever message follows.
            if (requestedunavailableversion)
            {
                extra = "\r\n\r\nNote: The version you requested for some files were not available, so we returned the most recent version";
            }
            // Fewer finished than expected, for example five listed files with one failed
            // decryption (five transfers minus one), gives 4 against 5 and the partial-restore
            // message.
            if (totalFiles > filesDownloaded)
            {
                Program.logThis("Restore Complete but was unable to download all files", tempdownloaddir);
                DialogResult viewrestored = MessageBox.Show("Restore Complete. But we were unable to download all files. Please run restore again, so we can try to download the missing files. Would you like to view the files restored so far?" + extra, "View Restored Files", MessageBoxButtons.YesNo);
                timerstatus.Enabled = false;
                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
                if (viewrestored == DialogResult.Yes)
                    Process.Start(downloaddir);
                Close();
            }
            else
            if (totalFiles == filesDownloaded)
            {
                // Equal counts mean every listed or fetched file either arrived or was already
                // present.
                Program.logThis("Restore Complete", tempdownloaddir);
                DialogResult viewrestored = MessageBox.Show("Restore Complete. Would you like to view restored files?" + extra, "View Restored Files", MessageBoxButtons.YesNo);
                timerstatus.Enabled = false;
                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
                if (viewrestored == DialogResult.Yes)
                    Process.Start(downloaddir);
                Close();
            }
            else
            {
                // More finished than expected, which this branch reports as a general restore
                // error.
                Program.logThis("An error occurred during the restore", tempdownloaddir);
                MessageBox.Show("An error occurred during the restore. Please try again");
                timerstatus.Enabled = false;

                _ftp.CurrentDirectory = startingDirectory;
                while (_ftp.IsBusy) Thread.Sleep(100);
                Close();
            }

        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on the UI thread and copies the livestatus strings and counters onto the controls;
        /// when a cancel has been requested it stops the transfer and closes the form.
        /// </summary>
        private void timerstatus_Tick(object sender, EventArgs e)
        {
            try
            {
                TimeSpan timeSpan = DateTime.Now.Subtract(restorestart);
                livestatus[3] = timeSpan.ToString(@"hh\:mm\:ss");
                lblTransfered.Text = livestatus[0];
                lblRemaining.Text = livestatus[1];
                lblCurrent.Text = livestatus[2];
                lblElapsed.Text = livestatus[3];
                // Slot 7 holds the transfer's ProgressPercentage; a value outside the bar's range
                // throws and is absorbed by the outer catch.
                progressBar.Value = Convert.ToInt32(livestatus[7]);
                lblfilesdownloaded.Text = filesDownloaded + "";
                lblIsBusy.Text = livestatus[4];


                // Checked after the labels are refreshed, so the last values show before the form
                // closes.
                if (triggerclose)
                {
                    timerstatus.Enabled = false;
                    try
                    {
                        livestatus[4] = "Canceling transfers. Please wait...";
                        // Cancels the running transfer and waits on the UI thread until the client
                        // is idle before closing.
                        _ftp.Cancel(); // stop file transfer before closing
                        while (_ftp.IsBusy) Thread.Sleep(100);

                    }
                    catch { }
                    Close();
                }
            }
            catch { }

        }
    }
}
