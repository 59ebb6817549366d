/*
 * Status form that runs one of two jobs on a background worker, chosen by backgroundworkingon.
 * "loadup" reads saved credentials from settings.db, logs in through Program.start_post and copies
 * the FTP settings into Program, or falls back to the login form. "loadversions" lists one FTP
 * directory into Program's shared version lists. timer1 starts the worker on its first tick, and
 * backgroundreturnstring carries the loadup outcome to RunWorkerCompleted, which either opens the
 * file browser or closes the form. Other code can set the static statustext, and timerstatus
 * copies it into the label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using Alphaleonis.Win32.Filesystem;
using Ionic.Zip;

using KellermanSoftware.NetFtpLibrary;
using System.Data.SQLite;



namespace Restore
{
    public partial class frmstatus : Form
    {
        /// <summary>
        /// Static, so all instances share it. "load_files_list" makes the completion handler open
        /// the file browser, and "closeme" closes this form.
        /// </summary>
        public static string backgroundreturnstring = "";


        /// <summary>
        /// Shown only while it is non-empty, so clearing it leaves the last message in the label.
        /// </summary>
        public static string statustext = "";
        public frmstatus()
        {
            InitializeComponent();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // An empty job name falls back to loadup, so a caller that sets nothing gets the
            // startup and login path.
            if (backgroundworkingon.Length <= 0) {
                backgroundworkingon = "loadup";
            }
            if (backgroundworkingon == "loadup")
            {
                // Reset at the start so that a value left by an earlier run cannot open the file
                // browser after this run fails or the login is abandoned.
                backgroundreturnstring = "";
                try
                {

                    // If settings.db does not exist, the code goes straight to the login form in
                    // the else branch below.
                    if (System.IO.File.Exists(Program.mavdbpath +"\\" + "settings.db"))
                    {
                        //load settings from settings.db
                        using (SQLiteConnection dbsqlcon = new SQLiteConnection("Data Source=" + Program.mavdbpath + "\\" + "settings.db"))
                        {
                            dbsqlcon.Open();
                            var dbsqlcmd = new SQLiteCommand("select * FROM mysettings", dbsqlcon);
                            using (SQLiteDataReader dbsqlrdr = dbsqlcmd.ExecuteReader())
                            {
                                // Only the first row of mysettings is used. With no rows, the
                                // Program fields keep whatever values they already had.
                                if (dbsqlrdr.Read())
                                {
                                    Program.acc_username = dbsqlrdr["uname"].ToString();
                                    Program.acc_password = Crypto.DecryptStringAES(dbsqlrdr["password"].ToString(), "SETTINGS_KEY_PLACEHOLDER");
                                    Program.encryptionKey = dbsqlrdr["encryption"].ToString();
                                }
                                dbsqlrdr.Close();
                            }
                            dbsqlcon.Close();
                        }

                        //load from api
                        Program.returnVals = Program.start_post(Program.apiurl, "email=" + System.Uri.EscapeDataString(Program.acc_username) + "&password=" + System.Uri.EscapeDataString(Program.acc_password) + "&cmd=login&version=2.0").Split('|');

                        // The API reply is split on '|'. Field 0 is the status, 7 the suspension
                        // flag, 8 the connection method, 3, 9 and 10 the FTP server, user and
                        // password, 5 a fallback encryption key and 11 the version count. Any
                        // status other than ok leads to the login form.
                        if (Program.returnVals[0] == "ok")
                        {
                            // A suspended account only gets a message. backgroundreturnstring
                            // stays empty, so on completion the form simply closes.
                            if (Program.returnVals[7] == "1")
                            {
                                MessageBox.Show("Your account is suspended. Please visit http://www.backupvendor.example/");
                            }
                            else
                            {
                                // Kept as a string. frmversiondetail converts it to int to cap how
                                // many versions it lists.
                                Program.acc_versions = Program.returnVals[11];
                                Program.usedsettingsFile = true;

                                //load from ftp
                                if (Program.returnVals[8].ToLower() == "ftp")
                                {

                                    Program.ftp_server = Program.returnVals[3];
                                    Program.ftp_username = Program.returnVals[9];
                                    Program.ftp_password = Program.returnVals[10];
                                    // A key saved in settings.db takes precedence. The server's
                                    // key is used only when the local one is empty.
                                    if (Program.encryptionKey.Length < 1)
                                    {
                                        Program.encryptionKey = Program.returnVals[5];
                                    }
                                    // Only this branch tells the completion handler to open the
                                    // file browser. Any other connection method leaves the result
                                    // empty.
                                    backgroundreturnstring = "load_files_list";
                                }
                                else
                                {
                                    MessageBox.Show("The connection method you are using is not supported by the recovery program at this time");
                                }

                            }
                        }
                        else
                        {
                            //open the form to log in
                            Program.usedsettingsFile = false;
                            // The login form runs modally from inside DoWork. Its own
                            // backgroundreturnstring then decides what the completion handler
                            // does.
                            Form1 loginform = new Form1();
                            loginform.ShowDialog();
                            backgroundreturnstring = loginform.backgroundreturnstring;
                            loginform.Dispose();
                        }

                    }
                    else
                    {
                        //open the form to log in
                        Program.usedsettingsFile = false;
                        Form1 loginform = new Form1();
                        loginform.ShowDialog();
                        backgroundreturnstring = loginform.backgroundreturnstring;
                        loginform.Dispose();
                    }


                }
                catch (Exception ex) {
                    // Any failure during loadup is shown and swallowed. The result stays empty, so
                    // the form just closes.
                    MessageBox.Show("Error: " + ex.Message);
                }

            }
            // The caller must set _ftp and directorytoload before the worker starts. Results are
            // appended to Program.versiondata, filewithparts and vsdetails, which this job never
            // clears.
            if (backgroundworkingon == "loadversions")
            {
                try
                {
                    //loadversions
                    //load all completed files
                    while (_ftp.IsBusy)
                    {
                        // Waits for any pending asynchronous FTP operation to finish before
                        // changing the directory.
                        Thread.Sleep(100);

                    }

                    _ftp.CurrentDirectory = directorytoload;
                    List<FTPFileInfo> listing = _ftp.GetDirectoryListing();

                    foreach (FTPFileInfo f in listing)
                    {
                        if (!f.IsDirectory)
                        {
                            //look for files that are the part files for split files that have so many -.obprts
                            if (Path.GetExtension(f.FileName) == ".obprts")
                            {
                                // Two extensions are stripped to get the base name, so
                                // report.docx.obprts gives report. The name is stored with its
                                // directory prefix, and duplicates are skipped.
                                string mypartfilename=Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(f.FileName)); 
                                if(!Program.filewithparts.Contains(_ftp.CurrentDirectory + mypartfilename))
                                    Program.filewithparts.Add(_ftp.CurrentDirectory + mypartfilename);
                            }

                            // Every non-directory entry is recorded here, including the .obprts
                            // part lists themselves.
                            Program.versiondata.Add(_ftp.CurrentDirectory + f.FileName);
                            //add versionnumber into the mix


                            int iversionnumber = 0;
                            try
                            {
                                // The version number comes from the last extension after
                                // Program.Removestring. If it cannot be parsed as an int, the
                                // empty catch leaves it at 0.
                                iversionnumber = Convert.ToInt32(Program.Removestring(Path.GetExtension(_ftp.CurrentDirectory + f.FileName)));
                            }
                            catch
                            {

                            }
                            myftpversiondetails newpvd = new myftpversiondetails();
                            newpvd.Name = f.FileName;
                            newpvd.Nameandpath = _ftp.CurrentDirectory + f.FileName;
                            newpvd.modified = f.Modified;
                            newpvd.size = f.SizeInBytes;
                            newpvd.versionnumber = iversionnumber;

                            Program.vsdetails.Add(newpvd);


                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show("Error: " + ex.Message);
                }

            }
           

            


            
        }

        /// <summary>
        /// For loadup the form hides itself, shows the file browser modally only on
        /// load_files_list, then closes. For loadversions it just closes.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (backgroundworkingon == "loadup")
            {
                this.Hide();
                if (backgroundreturnstring=="load_files_list")
                {
                    frmfiles newfiles = new frmfiles();
                    newfiles.ShowDialog();
                    newfiles.Dispose();
                }

                this.Close();

                
            }
            if (backgroundworkingon == "loadversions")
            {
                this.Close();

            }
            // Handles a closeme result. For either known job the form has already been closed
            // above.
            if (backgroundreturnstring=="closeme")
            {
                this.Close();
                return;
            }
           
        }

        private void frmstatus_Load(object sender, EventArgs e)
        {





            
        }

        /// <summary>
        /// timer1 is enabled in the designer, so this handler fires after the form is shown.
        /// Disabling it first ensures RunWorkerAsync is called once; calling it while the worker is
        /// busy would throw.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (backgroundworkingon == "loadversions")
            {
                // The label is set before the worker starts, so the longer message is visible for
                // the whole listing.
                lblstatus.Text = "Loading version information. This could take up to 2 minutes.";
                
            }
            backgroundWorker1.RunWorkerAsync();


        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {

            this.Close();


        }
        
        private void timerstatus_Tick(object sender, EventArgs e)
        {
            // Copies a non-empty statustext on each tick. This lets code that holds no reference
            // to this form update the label.
            if(statustext.Length>0){
                lblstatus.Text=statustext;
            }
        }
    }
}
