/*
 * Lets the user browse a remote backup store over FTP and restore chosen files to a local folder.
 * The form's Load event builds the version choices, and a one-shot timer then configures and
 * connects the shared FTP client and lists the starting directory. `loadRemoteDirectory` fills the
 * list view and records part files and version folders in shared `Program` collections, which
 * `getversions` reads to fill the Versions column. Double-clicks and the context menu either
 * navigate or call `doDownload`. `doDownload` checks the destination, creates a `_temp` folder,
 * can pause backups, and hands the shared client and list view to `ProgressForm`. Closing the form
 * offers to re-enable backups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using KellermanSoftware.NetFtpLibrary;

namespace Restore
{
    public partial class frmfiles : Form
    {
        /// <summary>
        /// Chooses the icon size that `showIcon` extracts.
        /// </summary>
        public enum ImageSize { Small, Large };
        /// <summary>
        /// Maps a file extension to the executable path whose icon represents it, filled on Load
        /// and read by `showIcon`.
        /// </summary>
        private Hashtable iconsInfo;
        private ImageSize currentSize;
        /// <summary>
        /// Counts failed double-click loads; the retry path resets it once it passes three.
        /// </summary>
        private int exceptions = 0;
        public static List<String> test = new List<string>();
        /// <summary>
        /// The one FTP client used by this form and passed to the status, progress and
        /// version-detail forms. Its `CurrentDirectory` is the browsing position, so code that
        /// lends it out saves and restores that directory.
        /// </summary>
        private FTP _ftp;
        /// <summary>
        /// True while `loadRemoteDirectory` runs; a call made meanwhile returns at once and does
        /// nothing.
        /// </summary>
        private bool _Loading = false;

        public ImageSize CurrentImageSize
        {
            get { return currentSize; }
            set { currentSize = value; }
        }

        /// <summary>
        /// Set by `doDownload` to the restore folder plus "\_temp\".
        /// </summary>
        private string tempdownloaddir = "";
        private string remotenamemd5 = "";
        public frmfiles()
        {             
            InitializeComponent();
            // `ImageIndex` values double as row types throughout the form: 0 is folder, 1 is up, 4
            // is a generic file, 6 is a computer, and other indexes are file-type icons.
            listRemote.SmallImageList = ListImageList;
        }

        private void frmfiles_Load(object sender, EventArgs e)
        {
            // Get the supported file types and its icons information and hashtable them
            iconsInfo = FileTypeAndIcon.RegisteredFileType.GetFileTypeAndIcon();
            // Small icons match the list view's `SmallImageList`.
            currentSize = ImageSize.Small;
            // The pause-backups option can only be used when `Program.usedsettingsFile` is set;
            // otherwise it is greyed out and unchecked.
            if (Program.usedsettingsFile)
            {
                chkpausebackups.Enabled = true;
                chkpausebackups.Checked = true;
            }
            else
            {
                chkpausebackups.Enabled = false;
                chkpausebackups.Checked = false;
            }

            // The client is only created here; the timer tick sets its host, credentials and
            // transfer options and connects it.
            _ftp = new FTP("LICENSE_USER", "LICENSE_KEY");
            _ftp.StrictDirectoryParsing = false;


            // Item 0 always carries data "0", meaning most recent. Versions 1 to `acc_versions`-1
            // follow, and the last one is labelled Oldest. For example, "4" gives Most Recent,
            // Version 1, Version 2, Version 3 (Oldest). The context menu gets the same labels.
            cmbversions.Items.Clear();
            string vername = "Most Recent Version";
            cmbversions.Items.Add(new itemData(vername, "0"));

            // If `acc_versions` cannot be converted, only the Most Recent entry remains.
            try
            {
                for (int i = 1; i < Convert.ToInt32(Program.acc_versions); i++)
                {
                    if (i == Convert.ToInt32(Program.acc_versions) - 1)
                    {
                        vername = "Version " + i + " (Oldest)";
                        mnurestore.DropDownItems.Add("Version " + i + " (Oldest)", null, versionSubmenuClick);
                        cmbversions.Items.Add(new itemData(vername, i.ToString()));

                    }
                    else
                    {
                        mnurestore.DropDownItems.Add("Version " + i, null, versionSubmenuClick);
                        vername = "Version " + i;
                        cmbversions.Items.Add(new itemData(vername, i.ToString()));
                    }
                }

            }
            catch
            {

            }
            // Preselecting item 0 ensures `doDownload` always finds an `itemData` to cast.
            cmbversions.SelectedIndex = 0;
            
        }
        /// <summary>
        /// Runs for every Restore submenu entry: it copies the entry's label into the version combo
        /// and starts the restore.
        /// </summary>
        private void versionSubmenuClick(object sender, EventArgs e)
        {

            var menuItem = sender as ToolStripItem;
            cmbversions.Text = menuItem.Text;
            doDownload();

        }
        /// <summary>
        /// The timer passes an empty name for the first listing; ".." moves to the parent, and any
        /// other name is appended to the current directory after a "/".
        /// </summary>
        private void loadRemoteDirectory(string dirName)
        {
            if (_Loading)
            {
                return;
            }
            _Loading = true;
            Cursor = Cursors.WaitCursor;

            lblloading.Visible = true;
            // Get the folders and files from the current directory 
            if (dirName == "..")
            {
                _ftp.CurrentDirectory = _ftp.ParentDirectory;
            }
            else
            {
                _ftp.CurrentDirectory = _ftp.CurrentDirectory + "/" + dirName;
            }

            // Blocks the UI thread until the client is idle, before the connection check and
            // listing.
            while (_ftp.IsBusy)
            {
                Thread.Sleep(100);
            }
            


            //Check for FTP connection and reconnect if needed
            Program.myftp_checkconnection(_ftp);

            List<FTPFileInfo> folderItems;
            // On a listing failure, the cursor, label and `_Loading` are reset so later navigation
            // is not locked out.
            try
            {
                folderItems = _ftp.GetDirectoryListing();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error:"  + ex.Message + " Please try again.");
                Cursor = Cursors.Default;
                lblloading.Visible = false;
                _Loading = false;
                return;
            }

            //loop through all folders and files to gather the list of files with parts
            foreach (FTPFileInfo fileItem in folderItems)
            {
                // First pass: each ".obprts" file has its extension dropped and is stored once,
                // joined to the current directory, in `Program.filewithparts`. `getversions` shows
                // "-" for those names. ".obpxml" files are ignored.
                if (!fileItem.IsDirectory)
                {
                    //skip parts 
                    if (Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName) == ".obpxml")
                    {

                    }
                    else if (Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName) == ".obprts")
                    {
                        string tempfile = (Alphaleonis.Win32.Filesystem.Path.GetFileNameWithoutExtension(fileItem.FileName));

                        if (!Program.filewithparts.Contains(_ftp.CurrentDirectory + tempfile))
                        {
                            Program.filewithparts.Add(_ftp.CurrentDirectory + tempfile);
                        }
                    }

                }
            }

            // Clear items in the list view
            listRemote.Items.Clear();

            //go up directory action
            ListViewItem listviewitem;
            // The up row is always first and uses image 1; double-clicking it passes ".." back in.
            listviewitem = new ListViewItem("..");
            listviewitem.ImageIndex = 1;
            listRemote.Items.Add(listviewitem);

            // display the folder listing
            foreach (FTPFileInfo folderItem in folderItems)
            {
                if (folderItem.IsDirectory)
                {
                    if (folderItem.FileName != ".." && folderItem.FileName != ".")
                    {


                        // At the top level, where the current and parent directories are equal,
                        // folders are shown as computers (image 6). Files are not listed there.
                        if (_ftp.CurrentDirectory == _ftp.ParentDirectory)
                        {
                            listviewitem = new ListViewItem(folderItem.FileName);
                            listviewitem.ImageIndex = 6;
                            listRemote.Items.Add(listviewitem);
                        }
                        else if (_ftp.CurrentDirectory.Split('/').Length == 3)
                        {
                            if (folderItem.FileName != "_mavbkparts" && folderItem.FileName != "_temp" && folderItem.FileName != "_vs")
                            {

                                listviewitem = new ListViewItem(folderItem.FileName);
                                listviewitem.ImageIndex = 0;
                                listRemote.Items.Add(listviewitem);
                            }
                            Program.computername = _ftp.CurrentDirectory;
                        }
                        else
                        {
                            listviewitem = new ListViewItem(folderItem.FileName);
                            listviewitem.ImageIndex = 0;
                            listRemote.Items.Add(listviewitem);
                        }

                    }
                }

            }


            //loop for files now that everything is sorted.
            foreach (FTPFileInfo fileItem in folderItems)
            {

                // Second file pass: only below the top level, with part and metadata files left
                // out of the list.
                if (_ftp.CurrentDirectory != _ftp.ParentDirectory && !fileItem.IsDirectory)
                {
                    //skip parts 
                    if (Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName) == ".obpxml")
                    {

                    }
                    else if (Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName) == ".obprts")
                    {

                    }
                    else
                    {



                        //get version sub-dir path in local machine in cache so that we don't query the folder unneccessarily

                        //get the backup path from the _vs dir and substring to remove computername and base path
                        string sourcePath = (Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(_ftp.CurrentDirectory).Replace(@"\", "/") + "/").Substring(Program.computername.Length);
                        string destPath = Program.computername + "_vs/" + sourcePath + "/";

                        // `Program.versiondirs` caches version folders already loaded. The first
                        // file in an uncached folder opens `frmstatus` modally to load that
                        // folder, and the path is then cached so later files and later visits skip
                        // it. The directory is saved and restored because the status form moves
                        // the shared client.
                        if (!Program.versiondirs.Contains(destPath))
                        {
                            //load the version listing once so that we don't have to query it again later on
                            string backupdir = _ftp.CurrentDirectory;


                            //nothing found, get it from off-site
                            frmstatus myst = new frmstatus();
                            myst._ftp = _ftp;
                            myst.backgroundworkingon = "loadversions";
                            myst.directorytoload = destPath;
                            
                            myst.ShowDialog();
                            myst.Dispose();

                            

                            Program.versiondirs.Add(destPath);
                            _ftp.CurrentDirectory = backupdir;
                        }


                        listviewitem = new ListViewItem(fileItem.FileName);
                        // Size is shown in KB with two decimals; for example, 1536 bytes becomes
                        // "1.50 KB".
                        listviewitem.SubItems.Add(string.Format("{0:N2} KB", (double)fileItem.SizeInBytes / 1024));
                        listviewitem.SubItems.Add(fileItem.Modified.ToString());
                        listviewitem.ImageIndex = 4;

                        // Icons are keyed by lowercase extension. An unknown extension asks
                        // `showIcon` to add the registered icon under that key, and the generic
                        // icon 4 is kept if none is added.
                        var index = ListImageList.Images.IndexOfKey(Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName).ToLower());
                        if (index < 0)
                        {
                            showIcon(Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName).ToLower());
                            index = ListImageList.Images.IndexOfKey(Alphaleonis.Win32.Filesystem.Path.GetExtension(fileItem.FileName).ToLower());
                            if (index < 0)
                            {
                                listviewitem.ImageIndex = 4;
                            }
                            else
                            {
                                listviewitem.ImageIndex = index;
                            }
                        }
                        else
                        {
                            listviewitem.ImageIndex = index;
                        }

                        // The Versions column comes from `getversions`, keyed by the full remote
                        // path of the file.
                        var ver = getversions(_ftp.CurrentDirectory + fileItem.FileName);
                        listviewitem.SubItems.Add(ver);
                        listRemote.Items.Add(listviewitem);

                    }

                }
            }

            // The path combo keeps each visited directory once and always shows the current one.
            if (_ftp.CurrentDirectory != string.Empty && !cmboRemotePath.Items.Contains(_ftp.CurrentDirectory))
                cmboRemotePath.Items.Add(_ftp.CurrentDirectory);

            cmboRemotePath.SelectedItem = _ftp.CurrentDirectory;



            Cursor = Cursors.Default;
            lblloading.Visible = false;
            _Loading = false;
        }

        /// <summary>
        /// Removes the `computername` prefix and returns "-" for files stored in parts. Otherwise
        /// it returns the first i from 1 to `acc_versions` whose ".Vi" key is missing from
        /// `Program.versiondata`. For example, with `acc_versions` 3, .V1 and .V2 present and .V3
        /// missing, it returns "3". When every key is present, or anything throws, it returns "1".
        /// </summary>
        private string getversions(string path)
        {
            try
            {
                path = path.Substring(Program.computername.Length);

                //skip lookup if part file

                if (Program.filewithparts.Contains(Program.computername + path))
                {
                    return "-";
                }

                for (int i = 1; i < Convert.ToInt32(Program.acc_versions) + 1; i++)
                {


                    string key1 = Program.computername + "_vs/" + path + ".V" + i;

                    if (Program.filewithparts.Contains(key1))
                    {
                        return "-";
                    }

                    string key2 = Program.computername + "_vs/" + path;
                    if (Program.filewithparts.Contains(key2))
                    {
                        return "-";
                    }

                    if (!Program.versiondata.Contains(key1))
                    {
                        return i.ToString();
                    }
                    

                }
            }
            catch
            {

            }
            return "1";

        }

        /// <summary>
        /// `timer1` is enabled at design time with a 200 ms interval. It turns itself off on the
        /// first tick, so the connect and first listing happen once, after the form has loaded. The
        /// client uses SSL on port 990, passive binary transfers and CRC checks, and does not
        /// overwrite existing files except read-only ones.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            _ftp.EnableSSL = true;
            _ftp.HostAddress = Program.ftp_server;
            _ftp.OverwriteFiles = false;
            _ftp.OverwriteReadOnlyFiles = true;
            _ftp.Password = Program.ftp_password;
            _ftp.Port = 990;
            _ftp.Utf8Mode = Utf8Mode.On_Auto;
            _ftp.UseBinary = true;
            _ftp.UsePassive = true;
            _ftp.UserName = Program.ftp_username;
            _ftp.PadCrc = true;
            _ftp.CheckXCrc = true;

            try
            {
                _ftp.Connect();
                loadRemoteDirectory(string.Empty);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Connection Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rows with image 0, 1 or 6 are folder, up or computer rows and are navigated into. Any
        /// other row is a file and is restored after a yes/no confirmation.
        /// </summary>
        private void listRemote_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (listRemote.SelectedItems.Count == 0)
                    return;

                if (listRemote.SelectedItems[0].ImageIndex <= 1 || listRemote.SelectedItems[0].ImageIndex == 6)
                {
                    loadRemoteDirectory(listRemote.SelectedItems[0].Text);
                }
                else if (listRemote.SelectedItems[0].ImageIndex > 1)
                {
                    if (MessageBox.Show("Do you want to restore the current version of this file?", "Restore file?",
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        doDownload();
                    }
                }
            }
            catch (Exception)
            {
                // On failure, the counter goes up and `_Loading` is cleared so the retry is not
                // ignored. The code then reconnects if needed and reloads the same row. After more
                // than three failures it shows a message and resets the counter instead.
                exceptions = exceptions + 1;
                Cursor = Cursors.Default;
                _Loading = false;


                if (exceptions > 3)
                {
                    MessageBox.Show("Error loading directory. Please try again.");
                    exceptions = 0;
                    return;
                }

                //Check for FTP connection and reconnect if needed
                Program.myftp_checkconnection(_ftp);
                loadRemoteDirectory(listRemote.SelectedItems[0].Text);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void btnexit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Called from `FormClosing` with the default false, because the form is already closing.
        /// If backups were paused, it asks whether to re-enable them.
        /// </summary>
        private void doclose(bool callclosecommand = false)
        {
            if (Program.backupdisabled)
            {
                if (MessageBox.Show("Would you like to re-enable backups? ", "Re-Enable Backups", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Program.enableBackup();
                }
            }

            if (callclosecommand) this.Close();
        }

        private void btntest_Click(object sender, EventArgs e)
        {
            MessageBox.Show("done");

        }

        /// <summary>
        /// Looks up the extension's executable, extracts its icon at the current size and adds it
        /// to the image list under the extension key, so the caller's second lookup finds it. A
        /// missing key or extraction error is caught and adds nothing, leaving the caller on the
        /// generic icon.
        /// </summary>
        private void showIcon(string fileType)
        {
            try
            {
                string executablePath = iconsInfo[fileType].ToString();

                if (string.IsNullOrEmpty(executablePath))
                    return;

                bool isLargeIcon = true;
                if (currentSize == ImageSize.Small)
                {
                    isLargeIcon = false;
                }

                Icon fileIcon = FileTypeAndIcon.RegisteredFileType.ExtractIconFromFile(executablePath, isLargeIcon);


                if (fileIcon != null)
                { ListImageList.Images.Add(fileType, fileIcon.ToBitmap()); }
            }
            catch (Exception)
            {
                Console.Write("Error");
            }
        }

        private void btnselrestorelocal_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtrestorelocal.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void listRemote_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Order matters: it gets a destination, checks it exists, reads the version, creates the
        /// `_temp` folder, optionally pauses backups and only then opens the progress form. Each
        /// failed step returns before the next.
        /// </summary>
        private void doDownload()
        {
            try
            {
                // An empty destination opens the folder browser; cancelling it aborts the restore.
                if (txtrestorelocal.Text.Length <= 0)
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        txtrestorelocal.Text = folderBrowserDialog1.SelectedPath;
                    }
                    else
                    {
                        MessageBox.Show("You must selected a destination directory. Restore aborted!");
                        return;
                    }
                }

                if (!System.IO.Directory.Exists(txtrestorelocal.Text))
                {
                    MessageBox.Show("The destination directory does not exists. Restore aborted!");
                    return;
                }

                // Data "0" means most recent. Any other value is both shown in the label and
                // converted to the version number for the progress form.
                itemData idata = (itemData)cmbversions.SelectedItem;
                string selectedversion = idata._itemData.ToString();
                string versiontext = "";
                if (selectedversion == "0")
                {
                    versiontext = "(Most Recent)";
                }
                else
                {
                    versiontext = "(Version " + selectedversion + ")";
                }
               

                // A failure to create `_temp` aborts the restore before backups are paused.
                tempdownloaddir = txtrestorelocal.Text + @"\" + "_temp" + @"\";
                try
                {
                    if (!System.IO.Directory.Exists(tempdownloaddir))
                    {
                        System.IO.Directory.CreateDirectory(tempdownloaddir);
                    }
                }
                catch
                {
                    MessageBox.Show("Unable to create temporary directory on this computer for restore. Restore aborted");
                    return;
                }

                //check if backups are running
                if (chkpausebackups.Checked == true && Program.backupdisabled == false)
                {
                    Program.disableBackup();
                }


                //start download status form
                ProgressForm mystatus = new ProgressForm { lstremote = listRemote, _ftp = _ftp, versiontext = versiontext , versionnumber = Convert.ToInt32(selectedversion)  , tempdownloaddir = tempdownloaddir };
                mystatus.downloaddir = txtrestorelocal.Text + @"\";
                mystatus.triggertimer.Enabled = true;
                mystatus.filewithparts = Program.filewithparts;
                mystatus.ShowDialog();
                _ftp.Cancel();
                mystatus.Dispose();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
                return;
            }
        }

        private void btnrestore_Click(object sender, EventArgs e)
        {
            doDownload();
        }

        private void frmfiles_FormClosing(object sender, FormClosingEventArgs e)
        {
            doclose();
        }

        private void pictureVersions_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Choose Most Recent Version to restore your current files.\nChoose Version 1, 2, 3 etc to restore older files \nThe higher the version number the older the files\nExample: To restore files from today, you would choose Most Recent Version.\nHowever, to restore files from yesterday, you would choose Version 1.\nTo restore from the day before you would choose Version 2 and so on", "Restore Options",MessageBoxButtons.OK,MessageBoxIcon.Information);
        }

        private void btndelete_Click(object sender, EventArgs e)
        {
            MessageBox.Show("You do not have permission to delete");
        }

        private void cmbversions_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A right-click counts only when it lands on the focused row. The up row gets no menu, and
        /// folder and computer rows get the menu with Version Details disabled.
        /// </summary>
        private void listRemote_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (listRemote.FocusedItem != null && listRemote.FocusedItem.Bounds.Contains(e.Location))
                {

                    if (listRemote.FocusedItem.ImageIndex == 1)
                    {

                    }
                    else
                    {
                        if (listRemote.FocusedItem.ImageIndex == 0 || listRemote.FocusedItem.ImageIndex == 6)
                        {
                            mnuviewversions.Enabled = false;
                        }
                        else
                        {
                            mnuviewversions.Enabled = true;
                        }

                        contextMenuStrip1.Show(Cursor.Position);
                    }


                }

            }
        }

        /// <summary>
        /// Works only with exactly one selected row. After the detail dialog closes, the shared
        /// client's directory is restored and the code waits for it to go idle. If the dialog asked
        /// for a download, the combo entry whose data matches the requested version is selected
        /// before `doDownload`; with no match, the current selection stays.
        /// </summary>
        private void mnuviewversions_Click(object sender, EventArgs e)
        {
            //restore version
            if (listRemote.SelectedItems.Count == 1)
            {

                string backupdir = _ftp.CurrentDirectory;
                Boolean istriggerdownload = false;
                string triggerdownloadversion = "";

                frmversiondetail myversions = new frmversiondetail();
                myversions._ftp = _ftp;
                myversions.lstremote = listRemote;
                myversions.modcol = Modified;
                myversions.fsizecol = FileSize;
                myversions.fvercol = Versions;
                myversions.ShowDialog();
                istriggerdownload = myversions.triggerdownload;
                triggerdownloadversion = myversions.triggerdownloadversion;
                myversions.Dispose();

                _ftp.CurrentDirectory = backupdir;

                while (_ftp.IsBusy)
                {
                    Thread.Sleep(100);
                }


                if (istriggerdownload)
                {
                    for (int i = 0; i < cmbversions.Items.Count; i++)
                    {
                        if (((itemData)cmbversions.Items[i])._itemData.ToString() == triggerdownloadversion)
                        {
                            cmbversions.SelectedIndex = i;
                            break;
                        }
                    }
                    doDownload();


                }
            }
            else
            {
                MessageBox.Show("Version details can only be shown for individual files. Please select only one file. ");
            }
            


        }
    }
}
