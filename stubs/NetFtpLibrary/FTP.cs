// Replacement for KellermanSoftware.NetFtpLibrary, a commercial FTP client that is not served here.
// It has only the members the Restore program calls, and hands the work on to FluentFTP. It is not
// that product: the two strings its constructor takes are not used.
using System;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Text;
using System.Threading;

using FluentFTP;

namespace KellermanSoftware.NetFtpLibrary
{
    public enum Utf8Mode
    {
        Off,
        On_Auto
    }

    public class FTPFileInfo
    {
        public string FileName { get; set; }
        public bool IsDirectory { get; set; }
        public long SizeInBytes { get; set; }
        public DateTime Modified { get; set; }
    }

    public class TransferProgressChangedEventArgs : EventArgs
    {
        public long BytesTransferred { get; set; }
        public long TotalBytesToTransfer { get; set; }
        public int ProgressPercentage { get; set; }
    }

    public class TransferCompletedEventArgs : EventArgs
    {
        public string LocalFile { get; set; }
        public string RemoteFile { get; set; }
    }

    public class FTP
    {
        public delegate void TransferProgressChangedEventHandler(object sender, TransferProgressChangedEventArgs e);
        public delegate void TransferCompleteEventHandler(object sender, TransferCompletedEventArgs e);

        public event TransferProgressChangedEventHandler FileProgressEvent;
        public event TransferCompleteEventHandler TransferCompleteEvent;

        private FtpClient _client;
        private string _currentDirectory = "/";
        private volatile bool _busy;
        private volatile bool _cancel;

        public FTP(string licenseUser, string licenseKey)
        {
            Port = 21;
            UsePassive = true;
        }

        public string HostAddress { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableSSL { get; set; }
        public bool UsePassive { get; set; }
        public bool UseBinary { get; set; }
        public Utf8Mode Utf8Mode { get; set; }
        public bool StrictDirectoryParsing { get; set; }
        public bool OverwriteFiles { get; set; }
        public bool OverwriteReadOnlyFiles { get; set; }
        public bool PadCrc { get; set; }
        public bool CheckXCrc { get; set; }

        /// <summary>The fastest transfer seen, in kilobytes a second.</summary>
        public double KiloBytePeak { get; private set; }

        public bool IsBusy
        {
            get { return _busy; }
        }

        public bool IsConnected
        {
            get { return _client != null && _client.IsConnected; }
        }

        /// <summary>Always absolute, starting and ending with "/"; a relative value is taken from the current directory.</summary>
        public string CurrentDirectory
        {
            get { return _currentDirectory; }
            set { _currentDirectory = Normalize(FullPath(value)); }
        }

        /// <summary>The folder above the current one; at the root, the root itself.</summary>
        public string ParentDirectory
        {
            get
            {
                var current = _currentDirectory.TrimEnd('/');
                return current.Length == 0 ? "/" : current.Substring(0, current.LastIndexOf('/') + 1);
            }
        }

        public void Connect()
        {
            if (_client != null) _client.Dispose();
            _client = new FtpClient(HostAddress, UserName, Password, Port);
            _client.Encoding = Utf8Mode == Utf8Mode.On_Auto ? Encoding.UTF8 : Encoding.ASCII;
            _client.Config.DataConnectionType = UsePassive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;
            _client.Config.DownloadDataType = UseBinary ? FtpDataType.Binary : FtpDataType.ASCII;
            if (EnableSSL)
            {
                _client.Config.EncryptionMode = Port == 990 ? FtpEncryptionMode.Implicit : FtpEncryptionMode.Explicit;
                _client.Config.SslProtocols = SslProtocols.Tls12;
                _client.Config.ValidateAnyCertificate = true;
            }
            _client.Connect();
            _currentDirectory = "/";
        }

        public List<FTPFileInfo> GetDirectoryListing()
        {
            var listing = new List<FTPFileInfo>();
            foreach (var item in _client.GetListing(_currentDirectory))
            {
                listing.Add(new FTPFileInfo
                {
                    FileName = item.Name,
                    IsDirectory = item.Type == FtpObjectType.Directory,
                    SizeInBytes = item.Size < 0 ? 0 : item.Size,
                    Modified = item.Modified
                });
            }
            return listing;
        }

        public bool FileExists(string path)
        {
            return _client.FileExists(FullPath(path));
        }

        public bool DirectoryExists(string path)
        {
            return _client.DirectoryExists(FullPath(path));
        }

        public DateTime GetFileDate(string path)
        {
            return _client.GetModifiedTime(FullPath(path));
        }

        public long GetFileSize(string path)
        {
            return _client.GetFileSize(FullPath(path));
        }

        public void DownloadFileAsync(string localFile, string remoteFile)
        {
            StartDownload(localFile, remoteFile, FtpLocalExists.Overwrite);
        }

        public void ResumeDownloadFileAsync(string localFile, string remoteFile)
        {
            StartDownload(localFile, remoteFile, FtpLocalExists.Resume);
        }

        /// <summary>Stops the running transfer.</summary>
        public void Cancel()
        {
            if (_busy) _cancel = true;
        }

        /// <summary>Runs the transfer on a background thread; IsBusy is true until it ends.</summary>
        private void StartDownload(string localFile, string remoteFile, FtpLocalExists existsMode)
        {
            var remotePath = FullPath(remoteFile);
            _cancel = false;
            _busy = true;
            new Thread(() =>
            {
                try
                {
                    var total = _client.GetFileSize(remotePath);
                    var status = _client.DownloadFile(localFile, remotePath, existsMode, FtpVerify.None, progress =>
                    {
                        if (_cancel) throw new OperationCanceledException("The transfer was cancelled.");
                        KiloBytePeak = Math.Max(KiloBytePeak, progress.TransferSpeed / 1024);
                        var handler = FileProgressEvent;
                        if (handler != null)
                            handler(this, new TransferProgressChangedEventArgs { BytesTransferred = progress.TransferredBytes, TotalBytesToTransfer = total, ProgressPercentage = (int)progress.Progress });
                    });
                    var completed = TransferCompleteEvent;
                    if (status != FtpStatus.Failed && completed != null)
                        completed(this, new TransferCompletedEventArgs { LocalFile = localFile, RemoteFile = remotePath });
                }
                catch (Exception)
                {
                    // a failed or cancelled transfer ends without the complete event; a cancelled one leaves the
                    // server's reply to the stopped transfer unread, so the connection is made anew in the same folder
                    if (_cancel)
                    {
                        var folder = _currentDirectory;
                        Connect();
                        _currentDirectory = folder;
                    }
                }
                finally
                {
                    _busy = false;
                }
            }) { IsBackground = true }.Start();
        }

        private string FullPath(string path)
        {
            return path.StartsWith("/") ? path : _currentDirectory + path;
        }

        /// <summary>Folds repeated slashes: "//PC1/Docs" gives "/PC1/Docs/".</summary>
        private static string Normalize(string path)
        {
            var folded = string.Join("/", path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            return folded.Length == 0 ? "/" : "/" + folded + "/";
        }
    }
}
