using System;
using System.IO;

namespace Backup.Checksum
{
    /// <summary>
    /// Handle the list of checksum blocks
    /// </summary>
    internal sealed class ChecksumsFileManager : IDisposable
    {
        private readonly string _filePath;
        private readonly int _sizeBlock;
        private Stream _stream;

        /// <summary>
        /// Constructor of ChecksumsFileManager class
        /// </summary>
        /// <param name="filePath">Path of checksums file </param>
        /// <param name="sizeBlock">Size of Md5Blocks</param>
        internal ChecksumsFileManager(string filePath, int sizeBlock)
        {
            _filePath = filePath;
            _sizeBlock = sizeBlock;
        }

        /// <summary>
        /// Open the checksums file, if dont exist create a new one
        /// </summary>
        internal void OpenOrCreate()
        {
            if (_stream != null) throw new InvalidOperationException("The checksum file has been open");
            // Only one open per instance; a second call throws, even after Dispose, because
            // _stream is never reset to null.
            _stream = File.Open(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }

        /// <summary>
        /// Close the checksums file
        /// </summary>
        internal void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Get the number of the ChecksumBlocks in the checksums file
        /// </summary>
        internal long Count { get { return _stream.Length / _sizeBlock; } }

        /// <summary>
        /// The ChecksumBlock gived by a position into the file
        /// </summary>
        /// <param name="index">The position into the file</param>
        internal ChecksumBlock this[long index]
        {
            get
            {
                CheckIndex(index);
                SetPosition(index);
                return ReadBlock();
            }
            set
            {
                CheckIndex(index);
                SetPosition(index);
                WriteBlock(value);
            }
        }

        /// <summary>
        /// Add a new ChecksumBlock to the checksums file
        /// </summary>
        /// <param name="block">The ChecksumBlock that will be added</param>
        internal void Add(ChecksumBlock block)
        {
            // Appends after the last whole record, overwriting any trailing partial bytes.
            SetPosition(Count);
            WriteBlock(block);
        }

        /// <summary>
        /// Reduce the size of the checksums file from a position
        /// </summary>
        /// <param name="index">The position to reduce the file</param>
        internal void Truncate(int index)
        {
            CheckIndex(index);
            SetLength(index);
        }

        /// <summary>
        /// Set the new length of the stream given a position on the file
        /// </summary>
        /// <param name="index">The position to reduce the stream length</param>
        private void SetLength(int index)
        {
            // With a large index, index * _sizeBlock is an int product and can overflow.
            var length = index * _sizeBlock;
            _stream.SetLength(length);
        }

        /// <summary>
        /// Read a checksum block on the actual position on the checksums file
        /// </summary>
        /// <returns>The checksum block in the actual position</returns>
        private ChecksumBlock ReadBlock()
        {
            var readBuffer = new byte[_sizeBlock];

            var bytesRead = _stream.Read(readBuffer, 0, _sizeBlock);
            // A short read means a truncated or corrupt file.
            if (bytesRead != _sizeBlock) throw new Exception("The checksums file is invalid");

            return new ChecksumBlock(readBuffer);
        }

        /// <summary>
        /// Write a checksum block on the actual position in the checksums file
        /// </summary>
        /// <param name="block">The checksum block</param>
        private void WriteBlock(ChecksumBlock block)
        {
            if (block == null) throw new ArgumentNullException();
            // Rejects blocks of the wrong size so record alignment is kept.
            if (block.Value.Length != _sizeBlock) throw new Exception("The size of block must be " + _sizeBlock + " bytes");

            _stream.Write(block.Value, 0, _sizeBlock);
        }

        /// <summary>
        /// Check if the index is in the valid range of the checksums file
        /// </summary>
        /// <param name="index">The Position to check</param>
        private void CheckIndex(long index)
        {
            if (index < 0 || index >= Count) throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Set the file stream position to the index given 
        /// </summary>
        /// <param name="index"></param>
        private void SetPosition(long index)
        {
            var position = index * _sizeBlock;
            _stream.Seek(position, SeekOrigin.Begin);
        }
        public void Dispose()
        {
            if (_stream != null) _stream.Dispose();
        }
    }
}
