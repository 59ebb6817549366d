using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using KellermanSoftware.NetFtpLibrary;

namespace Restore
{
    /// <summary>
    /// The start of the restore program, and the account, FTP and version state the forms share.
    /// </summary>
    public static class Program
    {
        /// <summary>The account API; App.config's "apiurl" points it elsewhere.</summary>
        public static string apiurl = ConfigurationManager.AppSettings["apiurl"] ?? "https://secure.backupprovider.example/domainmanager/backupapi.php";
        /// <summary>The folder of the backup client's settings.db; App.config's "mavdbpath", else the program's folder.</summary>
        public static string mavdbpath = string.IsNullOrEmpty(ConfigurationManager.AppSettings["mavdbpath"]) ? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') : ConfigurationManager.AppSettings["mavdbpath"];

        public static string computername = "";
        public static string acc_username = "";
        public static string acc_password = "";
        public static string acc_versions = "";
        public static string encryptionKey = "";
        public static bool usedsettingsFile = false;
        public static bool backupdisabled = false;
        public static string ftp_server = "";
        public static string ftp_username = "";
        public static string ftp_password = "";
        public static string[] returnVals = new string[0];
        public static List<string> filewithparts = new List<string>();
        public static List<string> versiondirs = new List<string>();
        public static List<string> versiondata = new List<string>();
        public static List<myftpversiondetails> vsdetails = new List<myftpversiondetails>();

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmstatus());
        }

        /// <summary>Posts the form data to the url and returns the reply body.</summary>
        public static string start_post(string url, string data)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return client.UploadString(url, data);
            }
        }

        /// <summary>Connects again, in the same folder, when the connection dropped.</summary>
        public static void myftp_checkconnection(FTP ftp)
        {
            if (ftp.IsConnected) return;
            var directory = ftp.CurrentDirectory;
            ftp.Connect();
            ftp.CurrentDirectory = directory;
        }

        /// <summary>Appends a dated line to the restore log in the folder.</summary>
        public static void logThis(string text, string folder)
        {
            try
            {
                File.AppendAllText(Path.Combine(folder, "restore.log"), DateTime.Now + " " + text + Environment.NewLine);
            }
            catch (Exception)
            {
                // the log never stops a restore
            }
        }

        /// <summary>The hex MD5 of the text.</summary>
        public static string MD5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                var hash = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    hash.Append(b.ToString("x2"));
                return hash.ToString();
            }
        }

        public static long ToUnixTimestamp(DateTime date)
        {
            return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>Keeps the number in the text: ".V3" gives "3", "1,212.50 KB" gives "1,212.50".</summary>
        public static string Removestring(string text)
        {
            return Regex.Match(text, @"\d[\d,]*(\.\d+)?").Value;
        }

        /// <summary>Pauses the backup client while restoring.</summary>
        public static void disableBackup()
        {
            setBackupDisabled(true);
        }

        /// <summary>Resumes the backup client.</summary>
        public static void enableBackup()
        {
            setBackupDisabled(false);
        }

        private static void setBackupDisabled(bool disabled)
        {
            using (var connection = new SQLiteConnection("Data Source=" + mavdbpath + "\\" + "settings.db"))
            {
                connection.Open();
                using (var command = new SQLiteCommand("UPDATE mysettings SET backupdisabled = @disabled", connection))
                {
                    command.Parameters.AddWithValue("@disabled", disabled ? 1 : 0);
                    command.ExecuteNonQuery();
                }
            }
            backupdisabled = disabled;
        }
    }
}
