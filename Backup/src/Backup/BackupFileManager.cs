using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// This classs is used for Backup
namespace Backup.Backup
{
    [Serializable]
	public class BackupSection
	{
		public int Offset { get; set; }
		public byte[] Contents { get; set; }
	}
    /// <summary>
    /// Manager to create a patch file and to save the changes between an original and a new file
    /// </summary>
    internal sealed class BackupFileManager : IDisposable
    {
        private readonly string _filePath;
        private Stream _stream;

        /// <summary>
        /// Constructor of BackupFileManager class
        /// </summary>
        /// <param name="filePath">Patch file that is to be managed</param>
        internal BackupFileManager(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Open or Create the patch file with backup log
        /// </summary>
        internal void OpenOrCreate()
        {
            // Reopening drops the old stream and the current position.
            if(_stream!=null) _stream.Dispose();
            _stream = File.Open(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }

        /// <summary>
        /// Add a new Backup Section at the end of the patch file
        /// </summary>
        /// <param name="backupSection">The backup section to save</param>
        internal void Add(BackupSection backupSection)
        {
            // Always appends, even after a read has moved the position.
            if (!IsEnd()) _stream.Seek(0, SeekOrigin.End);
            // leaveOpen is true so disposing the writer does not close the patch stream.
            using (var writer = new BinaryWriter(_stream, Encoding.UTF8, true))
            {
                // Null contents are stored as a zero-length record.
                var contents = backupSection.Contents ?? new byte[0];
                writer.Write(backupSection.Offset);
                writer.Write(contents.Length);
                writer.Write(contents);
            }
        }

        /// <summary>
        /// Check if the actual position in the patch file is at the end
        /// </summary>
        /// <returns>Returns true if the actual position is in the last position</returns>
        private bool IsEnd()
        {
            return _stream.Length == _stream.Position;
        }

        /// <summary>
        /// Iterate and read all the backup sections in the patch file
        /// </summary>
        /// <returns>Return enumerable type of backup section</returns>
        internal IEnumerable<BackupSection> ReadSections()
        {
            _stream.Seek(0, SeekOrigin.Begin);
            // Reads lazily; the stream must stay open until the enumeration ends, and the caller's
            // Dispose after the loop does that.
            using (var reader = new BinaryReader(_stream, Encoding.UTF8, true))
            {
                while (!IsEnd())
                {
                    // A truncated final record makes ReadInt32 or ReadBytes throw or return fewer
                    // bytes than length.
                    var offset = reader.ReadInt32();
                    var length = reader.ReadInt32();
                    yield return new BackupSection
                    {
                        Offset = offset,
                        Contents = reader.ReadBytes(length)
                    };
                }
            }
        }
        /// <summary>
        /// True only when no section was ever written to this file.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                return _stream.Length == 0;
            }
        }

        /// <summary>
        /// Close the file stream
        /// </summary>
        internal void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_stream != null) _stream.Dispose();
        }
    }
}
