using System;
using System.Security.Cryptography;
using System.Text;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Hashes of paths and texts, used to name report files and to number issues.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Upper-case hex MD5 of the UTF-8 text (32 characters).
        /// </summary>
        public static String HashWithMD5(String text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash);
        }

        /// <summary>
        /// The first four bytes of the SHA-1 of the UTF-8 text, as a non-negative number.
        /// </summary>
        public static int HashWithSHA1(String text)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToInt32(hash, 0) & 0x7FFFFFFF;
        }
    }
}
