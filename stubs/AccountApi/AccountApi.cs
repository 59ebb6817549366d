// Stand-in for the account API (backupapi.php), a sign-in service that is not rebuilt here. It answers
// the login POST of the restore program (email, password, cmd=login, version) on 127.0.0.1 from an
// accounts file, one account a line:
//   email|password|ftp host|encryption key|suspended (1 or 0)|connection method|ftp user|ftp password|versions
// Its reply is split on '|' by the program: [0] "ok", [3] ftp host, [5] key, [7] suspended,
// [8] connection method, [9] ftp user, [10] ftp password, [11] versions. A wrong login gets "error|...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace AccountApi
{
    public sealed class AccountApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _accountsFile;

        public AccountApiServer(int port, string accountsFile)
        {
            _accountsFile = accountsFile;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var reply = Encoding.UTF8.GetBytes(Answer(ParseForm(body)));
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                    form[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = Uri.UnescapeDataString(parts[1].Replace('+', ' '));
            }
            return form;
        }

        private string Answer(Dictionary<string, string> form)
        {
            string cmd, email, password;
            if (!form.TryGetValue("cmd", out cmd) || cmd != "login")
                return "error|Unknown command";
            form.TryGetValue("email", out email);
            form.TryGetValue("password", out password);
            foreach (var line in File.ReadAllLines(_accountsFile))
            {
                var account = line.Split('|');
                if (account.Length < 9 || account[0] != email || account[1] != password) continue;
                return string.Join("|", "ok", account[0], "", account[2], "", account[3], "", account[4], account[5], account[6], account[7], account[8]);
            }
            return "error|Invalid email or password";
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>AccountApi PORT ACCOUNTSFILE: serves until Enter or the end of the input.</summary>
        private static void Main(string[] args)
        {
            using (new AccountApiServer(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("Account API on http://127.0.0.1:" + args[0] + "/");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
