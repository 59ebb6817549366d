using System;
using System.Windows.Forms;

namespace Restore
{
    /// <summary>
    /// Signs in by hand when there is no settings.db or its login was refused.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// "load_files_list" after a good login; "closeme" when the user gives up.
        /// </summary>
        public string backgroundreturnstring = "closeme";

        public Form1()
        {
            InitializeComponent();
        }

        private void btnlogin_Click(object sender, EventArgs e)
        {
            string[] reply;
            try
            {
                // Both fields are escaped, so an "&" or "=" inside the email or password cannot
                // split the form body into extra fields.
                reply = Program.start_post(Program.apiurl, "email=" + System.Uri.EscapeDataString(txtemail.Text) + "&password=" + System.Uri.EscapeDataString(txtpassword.Text) + "&cmd=login&version=2.0").Split('|');
            }
            catch (Exception ex)
            {
                lblmessage.Text = "Error: " + ex.Message;
                return;
            }
            // Any reply whose first field is not "ok" counts as a refused login, including a
            // server error text.
            if (reply[0] != "ok")
            {
                lblmessage.Text = "The email or password is not correct. Please try again.";
                return;
            }

            Program.returnVals = reply;
            // An "ok" reply is read by position: 7 is the suspended flag, 8 the connection method,
            // 3 the FTP server, 5 the encryption key, 9 and 10 the FTP login, and 11 the versions.
            if (reply[7] == "1")
            {
                MessageBox.Show("Your account is suspended. Please visit http://www.backupvendor.example/");
            }
            else if (reply[8].ToLower() != "ftp")
            {
                MessageBox.Show("The connection method you are using is not supported by the recovery program at this time");
            }
            else
            {
                Program.acc_username = txtemail.Text;
                Program.acc_password = txtpassword.Text;
                Program.acc_versions = reply[11];
                Program.ftp_server = reply[3];
                Program.ftp_username = reply[9];
                Program.ftp_password = reply[10];
                Program.encryptionKey = reply[5];
                backgroundreturnstring = "load_files_list";
            }
            // The form closes on every outcome past the login check. Only the FTP branch sets
            // backgroundreturnstring, so a suspended or unsupported account still leaves
            // "closeme".
            this.Close();
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
