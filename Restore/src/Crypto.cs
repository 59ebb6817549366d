using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Restore
{
    /// <summary>
    /// AES with a key derived from a shared secret. A cipher text is base64 of the 16-byte IV
    /// followed by the CBC-encrypted UTF-8 text.
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("mysettings.salt");

        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            var bytes = Convert.FromBase64String(cipherText);
            using (var key = new Rfc2898DeriveBytes(sharedSecret, Salt, 1000))
            using (var aes = Aes.Create())
            {
                var iv = new byte[16];
                Array.Copy(bytes, iv, 16);
                using (var decryptor = aes.CreateDecryptor(key.GetBytes(32), iv))
                using (var reader = new StreamReader(new CryptoStream(new MemoryStream(bytes, 16, bytes.Length - 16), decryptor, CryptoStreamMode.Read), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
