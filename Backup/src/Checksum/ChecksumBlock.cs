using System;
using System.Linq;
using System.Security.Cryptography;

namespace Backup.Checksum
{
    /// <summary>
    /// This class represent a checksum file for a block.
    /// (Content identificator).
    /// </summary>
    internal sealed class ChecksumBlock : IEquatable<ChecksumBlock>
    {
        #region Properties...

        /// <summary>
        /// Value of the checksum.
        /// </summary>
        internal byte[] Value { get; private set; }

        /// <summary>
        /// Size of a block at MD5.
        /// </summary>
        internal static int Md5SizeBlock { get { return 16; } }
        #endregion

        #region Constructors...

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bytes">Bytes of the block.</param>
        /// <exception cref="ArgumentNullException">The bytes are required.</exception>
        internal ChecksumBlock(byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException("bytes");
            // Keeps the caller's array; changing it later changes equality and hash.
            Value = bytes;
        }
        #endregion

        #region Methods...

        /// <summary>
        /// Create a checksum block using the MD5 algorithm.
        /// </summary>
        /// <param name="source">Source of the bytes.</param>
        /// <param name="count">Count of the bytes.</param>
        /// <returns>Returns a new instance of the checksum block.</returns>
        internal static ChecksumBlock CreateByMd5(byte[] source, int count)
        {
            using (var md5 = MD5.Create())
            {
                // Hashes only the first count bytes, giving a 16-byte value.
                return new ChecksumBlock(md5.ComputeHash(source, 0, count));
            }
        }
        #endregion

        #region IEquatable...

        /// <summary>
        /// Check if a checksum block is equal with another.
        /// </summary>
        /// <param name="other">Other checksum block for compare.</param>
        /// <returns>The condition is verify.</returns>
        public bool Equals(ChecksumBlock other)
        {
            // The object casts make these reference checks; the overloaded == here would recurse.
            if ((object)other == null)
                return false;
            if ((object)this == (object)other)
                return true;

            // Length is compared first so other.Value[i] stays in range.
            return Value.Length == other.Value.Length
                && Value.Select((value, i) => value == other.Value[i]).All(r => r);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (this == obj)
                return true;

            return obj is ChecksumBlock && Equals((ChecksumBlock)obj);
        }

        public override int GetHashCode()
        {
            if (Value == null)
                return 0;

            unchecked
            {
                // Matches Equals: equal bytes give equal hashes. For {1, 2}: (17*31+1)*31+2 =
                // 16370; unchecked lets longer values wrap.
                int hash = 17;
                foreach (var b in Value)
                    hash = hash * 31 + b;
                return hash;
            }
        }

        public static bool operator ==(ChecksumBlock left, ChecksumBlock right)
        {
            // Binds to the static object.Equals, which handles nulls before calling
            // Equals(object), so the operator never calls itself.
            return Equals(left, right);
        }

        public static bool operator !=(ChecksumBlock left, ChecksumBlock right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
