/*
 * Hashes a file's contents with MD5 while reading it as a stream, and returns the digest as
 * lowercase hex with the dashes from BitConverter removed, for example bytes 9E 10 become "9e10".
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DorvaFen.Core.Classes.Helpers
{
    public static class CalculateHash
    {
        public static string MD5(string filename)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}
