using System;

namespace Restore
{
    /// <summary>
    /// One version of a backed-up file on the FTP server.
    /// </summary>
    public class myftpversiondetails
    {
        public string Name;
        public string Nameandpath;
        public DateTime modified;
        public long size;
        public int versionnumber;
    }
}
