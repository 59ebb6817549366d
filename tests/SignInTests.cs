/*
 * Tests sign-in against a local account API server. The fixture starts the server on a free
 * loopback port with one FTP account, points Program.apiurl at it, and can write an encrypted
 * settings.db. The tests drive the status and login forms' private handlers through reflection,
 * then check the FTP details left in Program's static fields. One fixture instance is shared by
 * the class, and its folder is removed in Dispose. Because the results land in static fields,
 * parallel test runs are switched off for the assembly.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using AccountApi;
using Restore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The account API stand-in on a free port, with one account that uses FTP.</summary>
    public class AccountFixture : IDisposable
    {
        /// <summary>
        /// A new GUID-named temp folder for each fixture keeps runs from reading one another's
        /// accounts or settings files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "rs" + Guid.NewGuid().ToString("N"));
        private readonly AccountApiServer _server;

        public AccountFixture()
        {
            Directory.CreateDirectory(Folder);
            // The server, FTP user, FTP password, key and version count asserted by the tests are
            // the values on this one account line.
            File.WriteAllLines(Path.Combine(Folder, "accounts.txt"), new[]
            {
                "me@example.com|pass word|127.0.0.1|thekey|0|ftp|ftpuser1|ftppass1|4",
            });
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // the server can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new AccountApiServer(port, Path.Combine(Folder, "accounts.txt"));
            // Program.apiurl is static, so every form under test talks to this server from here
            // on.
            Program.apiurl = "http://127.0.0.1:" + port + "/domainmanager/backupapi.php";
        }

        /// <summary>A settings.db as the backup client writes it, its password encrypted as Crypto reads it.</summary>
        public void WriteSettingsDb(string uname, string password, string key)
        {
            // Program.mavdbpath is set to the folder that will hold this settings.db.
            Program.mavdbpath = Folder;
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(Folder, "settings.db")))
            {
                connection.Open();
                // The schema comes from settings.sql copied beside the test assembly, and it must
                // create the mysettings table before the insert runs.
                new SQLiteCommand(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(AccountFixture).Assembly.Location), "settings.sql")), connection).ExecuteNonQuery();
                var insert = new SQLiteCommand("INSERT INTO mysettings (uname, password, encryption) VALUES (@u, @p, @k)", connection);
                insert.Parameters.AddWithValue("@u", uname);
                insert.Parameters.AddWithValue("@p", Encrypt(password, "SETTINGS_KEY_PLACEHOLDER"));
                insert.Parameters.AddWithValue("@k", key);
                insert.ExecuteNonQuery();
            }
        }

        private static string Encrypt(string text, string secret)
        {
            // PBKDF2 with 1000 iterations and a fixed ASCII salt yields 32 key bytes, so this is
            // AES-256 with the random IV that Aes.Create made.
            using (var key = new Rfc2898DeriveBytes(secret, Encoding.ASCII.GetBytes("mysettings.salt"), 1000))
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(key.GetBytes(32), aes.IV))
            {
                var plain = Encoding.UTF8.GetBytes(text);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                // The output is the 16-byte IV followed by the ciphertext, then base64; a 9-byte
                // password pads to one 16-byte block, so 32 bytes are encoded.
                var all = new byte[16 + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, 16);
                return Convert.ToBase64String(all);
            }
        }

        public void Dispose()
        {
            // The server is stopped before the folder holding its accounts.txt is deleted.
            _server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public static class Forms
    {
        public static T Field<T>(object form, string name)
        {
            // Reads a field by name, public or private; a wrong name makes GetField return null,
            // and the call then throws NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Calls a form's method; with no arguments, as an event handler.</summary>
        public static void Call(object form, string method, params object[] arguments)
        {
            // With no extra arguments the handler gets a null sender and EventArgs.Empty;
            // otherwise the arguments pass through as given.
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, arguments.Length == 0 ? new object[] { null, EventArgs.Empty } : arguments);
        }
    }

    public class SignInTests : IClassFixture<AccountFixture>
    {
        private readonly AccountFixture _account;

        public SignInTests(AccountFixture account)
        {
            _account = account;
        }

        [Fact]
        public void StatusSignsInFromSettingsDbAndTakesTheFtpDetails()
        {
            _account.WriteSettingsDb("me@example.com", "pass word", "");
            // DoWork runs directly on the test thread, so its results are set before the asserts;
            // the key column was left empty, yet the asserted key matches the account line.
            using (var status = new frmstatus())
                Forms.Call(status, "backgroundWorker1_DoWork", null, new DoWorkEventArgs(null));

            Assert.Equal("load_files_list", frmstatus.backgroundreturnstring);
            Assert.True(Program.usedsettingsFile);
            Assert.Equal("127.0.0.1", Program.ftp_server);
            Assert.Equal("ftpuser1", Program.ftp_username);
            Assert.Equal("ftppass1", Program.ftp_password);
            Assert.Equal("thekey", Program.encryptionKey);
            Assert.Equal("4", Program.acc_versions);
        }

        [Fact]
        public void LoginDialogSignsInAndRefusesAWrongPassword()
        {
            using (var login = new Form1())
            {
                Forms.Field<TextBox>(login, "txtemail").Text = "me@example.com";
                Forms.Field<TextBox>(login, "txtpassword").Text = "wrong";
                // A wrong password leaves closeme and a message in lblmessage; the same form then
                // signs in with the right password.
                Forms.Call(login, "btnlogin_Click");
                Assert.Equal("closeme", login.backgroundreturnstring);
                Assert.Contains("not correct", Forms.Field<Label>(login, "lblmessage").Text);

                Forms.Field<TextBox>(login, "txtpassword").Text = "pass word";
                Forms.Call(login, "btnlogin_Click");
                Assert.Equal("load_files_list", login.backgroundreturnstring);
                Assert.Equal("ftpuser1", Program.ftp_username);
                Assert.Equal("thekey", Program.encryptionKey);
            }
        }
    }
}
