/*
 * Lists the stored versions of one backup file and lets the user pick one to restore. Before
 * showing the form, the caller must set lstremote with a selected row, modcol, fsizecol and _ftp.
 * On load, the worker collects records into the static vspartsdetails. The current copy comes
 * first, read from its split-part list when one exists and otherwise from the caller's row. Older
 * copies follow, named file.V1, file.V2 and so on, from a parallel _vs folder tree. The completion
 * handler fills listRemote up to Program.acc_versions rows and numbers them from 0. Restore stores
 * the choice in the trigger fields, which the caller reads once the form closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using Alphaleonis.Win32.Filesystem;

using KellermanSoftware.NetFtpLibrary;

namespace Restore
{
    public partial class frmversiondetail : Form
    {
        public frmversiondetail()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Never deletes anything; the button only shows a refusal.
        /// </summary>
        private void btndelete_Click(object sender, EventArgs e)
        {
            MessageBox.Show("You do not have permission to delete from the backup set");
        }

      

        private void btnclose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void loadgrid()
        {
        }

        /// <summary>
        /// SelectedItems[0] throws if the caller's list has no selected row, so a selection is a
        /// precondition.
        /// </summary>
        private void frmversiondetail_Load(object sender, EventArgs e)
        {
            pictureBox1.Visible = true;
            listRemote.Items.Clear();
            selectedfile = lstremote.SelectedItems[0].Text;
            selectedfilemodified = lstremote.SelectedItems[0].SubItems[lstremote.Columns.IndexOf(modcol)].Text;
            selectedfilesize = lstremote.SelectedItems[0].SubItems[lstremote.Columns.IndexOf(fsizecol)].Text;

            // vspartsdetails is static, so it is cleared here to drop records left by a previous
            // instance.
            vspartsdetails.Clear();
            // Saved before the worker changes CurrentDirectory, because the _vs folder path is
            // built from this starting value.
            ftpstartingdirectory = _ftp.CurrentDirectory;
            backgroundWorker1.RunWorkerAsync();
          

        }
        
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Path.GetFileName reduces the combined path back to the bare file name.
                string backupfilename = Path.GetFileName(_ftp.CurrentDirectory + selectedfile);
                string backup_fileparts_file = backupfilename + ".obprts";

                string vsfolderpath = "";
                string backup_fileparts_folder = Program.computername + "_mavbkparts/";

                // Builds the _vs path by replacing the first segment with computername_vs and
                // keeping the middle segments. The last split element is always skipped. For
                // example, with computer PC, /PC/docs/2020/ splits into "", PC, docs, 2020, "" and
                // becomes PC_vs/docs/2020/.
                string[] sfolders = ftpstartingdirectory.Split(new char[] { '/' });

                //load the up a level
                for (int i = 1; i < sfolders.Length - 1; i++)
                {

                    if (i == 1)
                    {
                        vsfolderpath = vsfolderpath + Program.computername + "_vs/";
                    }
                    else
                    {
                        vsfolderpath = vsfolderpath + sfolders[i] + "/";
                    }

                }
                //load the files
                Program.myftp_checkconnection(_ftp);
                // Convert.ToInt32 throws on a non-numeric version count, and the outer catch then
                // reports it.
                int numofv = Convert.ToInt32(Program.acc_versions);

                string xmlfilename = System.IO.Path.GetTempPath() + "obl_" + Program.ToUnixTimestamp(DateTime.Now);
                int vcount = 0;

                myftpversiondetails newvs;
               
                // The presence of a part list means the current copy is stored as split parts.
                if (_ftp.FileExists(backup_fileparts_file))
                {
                    myftp_downloadfile(backup_fileparts_file, xmlfilename);
                    // Only the second line is used. Field 0 is the full size, 1 the highest part
                    // version and 3 the part base name. A file with fewer than two lines throws.
                    string[] sparts = System.IO.File.ReadAllLines(xmlfilename)[1].Split(new char[] { '|' });
                    try
                    {
                        Alphaleonis.Win32.Filesystem.File.Delete(xmlfilename, true);
                    }
                    catch { }
                    int filecount = Convert.ToInt32(sparts[1]);

                    _ftp.CurrentDirectory = backup_fileparts_folder;
                    while (_ftp.IsBusy)
                    {
                        Thread.Sleep(100);
                    }

                    // Walks the part versions from the highest down to 0, numbering each part it
                    // finds with vcount. For example, sparts[1] = 2 checks .V2, then .V1, then
                    // .V0.
                    while (filecount >= 0)
                    {

                        string currbackupfile = sparts[3] + ".V" + filecount + ".obprt";
                        if (_ftp.FileExists(currbackupfile))
                        {
                            vcount += 1;
                            newvs = new myftpversiondetails();
                            newvs.Name = backupfilename;
                            newvs.modified = _ftp.GetFileDate(currbackupfile);
                            if (filecount == 0)
                            {

                                // Part 0 reports the full size from the list. Every other part
                                // reports the full size minus that part's own size.
                                newvs.size = Convert.ToInt64(sparts[0]);
                            }
                            else
                            {
                                newvs.size = Convert.ToInt64(sparts[0]) - _ftp.GetFileSize(currbackupfile);
                            }
                            newvs.versionnumber = vcount;
                            vspartsdetails.Add(newvs);
                        }
                        filecount -= 1;
                    }
                }
                else
                {
                    newvs = new myftpversiondetails();
                    newvs.Name = selectedfile;
                    // Rebuilds the record from the caller's displayed text. The date text must
                    // parse, and the size is treated as KB, so a Removestring result of 12.5 gives
                    // 12800 bytes.
                    newvs.modified = Convert.ToDateTime(selectedfilemodified);
                    double dfilesize = Convert.ToDouble(Program.Removestring(selectedfilesize));
                    dfilesize = dfilesize * 1024;
                    //convert back to bytes
                    newvs.size =Convert.ToInt64(dfilesize);
                    // vcount stays 0 here, so this whole-file copy does not count toward the
                    // version limit below.
                    newvs.versionnumber = 0;
                    vspartsdetails.Add(newvs);
                }


                //adjust because we didn't process the newer file
                for (int iversion = 1; iversion < numofv; iversion++)
                {
                    // Older versions are numbered .V1 to .V(numofv-1). The loop also stops once
                    // vcount, which counts every split part found, reaches the limit.
                    if (vcount >= numofv)
                    {
                        break;
                    }
                    // The directory is set again on each pass because a split version below
                    // switches CurrentDirectory to the parts folder.
                    if (_ftp.DirectoryExists(vsfolderpath))
                    {
                        _ftp.CurrentDirectory = vsfolderpath;
                        //load files
                        while (_ftp.IsBusy)
                        {
                            Thread.Sleep(100);
                        }


                        string currfileversion = backupfilename + ".V" + iversion;
                        string currfilepartsfullpath = currfileversion + ".obprts";
                        string currfilebasexmlfile = currfileversion + ".obpxml";
        
                        // The first missing version number ends the search, so anything after a
                        // gap is never listed.
                        if (!_ftp.FileExists(currfileversion))
                        {
                            break;
                        }
                        // A version is treated as split only when both its .obprts and .obpxml
                        // files exist. Only the .obprts file is read.
                        if (_ftp.FileExists(currfilepartsfullpath) && _ftp.FileExists(currfilebasexmlfile))
                        {
                            //download the extra parts xml file
                            xmlfilename = System.IO.Path.GetTempPath() + "obl_" + Program.ToUnixTimestamp(DateTime.Now);
                            myftp_downloadfile(currfilepartsfullpath, xmlfilename);

                            string[] sparts = System.IO.File.ReadAllLines(xmlfilename)[1].Split(new char[] { '|' });
                            try
                            {
                                Alphaleonis.Win32.Filesystem.File.Delete(xmlfilename, true);
                            }
                            catch { }
                            int filecount = Convert.ToInt32(sparts[1]);

                            _ftp.CurrentDirectory = backup_fileparts_folder;
                            while (_ftp.IsBusy)
                            {
                                Thread.Sleep(100);
                            }

                            while (filecount >= 0)
                            {

                                string currbackupfile = sparts[3] + ".V" + filecount + ".obprt";
                                if (_ftp.FileExists(currbackupfile))
                                {
                                    vcount += 1;
                                    newvs = new myftpversiondetails();
                                    newvs.Name = backupfilename;
                                    newvs.modified = _ftp.GetFileDate(currbackupfile);
                                    if (filecount == 0)
                                    {

                                        newvs.size = Convert.ToInt64(sparts[0]);
                                    }
                                    else
                                    {
                                        newvs.size = Convert.ToInt64(sparts[0]) - _ftp.GetFileSize(currbackupfile);
                                    }
                                    newvs.versionnumber = vcount;
                                    vspartsdetails.Add(newvs);
                                }
                                filecount -= 1;
                            }
                        }
                        else
                        {
                            // A whole-file version takes its date and size directly from the
                            // server.
                            vcount += 1;
                            newvs = new myftpversiondetails();
                            newvs.Name = backupfilename;
                            newvs.modified = _ftp.GetFileDate(currfileversion);
                            newvs.size = _ftp.GetFileSize(currfileversion);
                            newvs.versionnumber = vcount;
                            vspartsdetails.Add(newvs);
                        }
                       
                    }

                    
                }
              
                
            }
            catch (Exception ex)
            {
                // After an error, the records gathered so far are still added to the list by the
                // completion handler.
                MessageBox.Show("Error:" + ex.Message + " Please try again.");
            }

        }
        /// <summary>
        /// Starts an asynchronous download, then polls IsBusy every 100 ms so the file is complete
        /// on return. The library call takes the local path first and the remote name second.
        /// </summary>
        private void myftp_downloadfile(string remotename, string localpath)
        {
            _ftp.DownloadFileAsync(localpath, remotename);
            while (_ftp.IsBusy)
            {
                Thread.Sleep(100);

            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pictureBox1.Visible = false;
            if (vspartsdetails.Count > 0)
            { 

                foreach (myftpversiondetails a in vspartsdetails)
                    {
                            lvi= new ListViewItem(a.Name);

                            // The size is shown in KB with two decimals, so 12800 bytes becomes
                            // 12.50 KB. The Version and hidden columns get empty placeholders that
                            // are filled below.
                            lvi.SubItems.Add(string.Format("{0:N2} KB", (a.size / 1024.0)));
                            lvi.SubItems.Add(a.modified.ToString());
                            lvi.SubItems.Add("");
                            lvi.SubItems.Add("");
                            // Index 4 is the image keyed other.ico in ListImageList.
                            lvi.ImageIndex = 4;
                            listRemote.Items.Add(lvi);

                        //max of the account's number of versions loaded per file
                        if (listRemote.Items.Count >= Convert.ToInt32(Program.acc_versions))
                        {
                            // Records beyond Program.acc_versions rows are dropped, including
                            // extra split parts.
                            break;

                        }
                    }
                }
                string relText = "";
                // Rows are labelled by position: 0 is Most Recent and the last row is Oldest. A
                // single row is labelled only Most Recent, because i == 0 is tested first.
                for (int i = 0; i < listRemote.Items.Count; i++)
                {
                    if (i == 0)
                    { relText = " (Most Recent)"; }
                    else if (i == (listRemote.Items.Count - 1))
                    { relText = " (Oldest)"; }
                    else { relText = ""; }
                    listRemote.Items[i].SubItems[listRemote.Columns.IndexOf(this.Version)].Text = i.ToString() + relText;
                    // The hidden column holds the bare index, which btnrestore_Click passes on as
                    // triggerdownloadversion.
                    listRemote.Items[i].SubItems[listRemote.Columns.IndexOf(hiddendata)].Text = i.ToString();
                }
            }

        /// <summary>
        /// Sorts the rows by the clicked column, ascending and descending in turn.
        /// </summary>
        private void listRemote_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            sortAscending = !sortAscending;
            // The direction flips on every click, even when a different column is clicked. Sorting
            // compares text, so in ascending order 10.00 KB comes before 9.00 KB. Each row keeps
            // its hidden index when reordered.
            listRemote.ListViewItemSorter = new ListViewItemComparer(e.Column, sortAscending);
        }

        private void btnrestore_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection. Otherwise the file name and hidden index are
            // stored for the caller to read after Close.
            if (listRemote.SelectedItems.Count == 0)
            {
                return;
            }
            triggerdownload = true;
            triggerdownloadFile=listRemote.SelectedItems[0].Text;
            triggerdownloadversion = listRemote.SelectedItems[0].SubItems[listRemote.Columns.IndexOf(hiddendata)].Text;
            this.Close();
        }
    }
}
