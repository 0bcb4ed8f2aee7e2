/*
 * Encrypts a string into Base64 text and back using a key derived from a password. It defaults to
 * AES in CBC mode but works with any SymmetricAlgorithm that has a parameterless constructor. Both
 * directions derive the key the same way from the shared salt, hash name, iteration count and key
 * size, and both use the same fixed initialization vector, so output decrypts correctly only with
 * the same password and settings. Failures inside the transform come back as an empty string plus
 * a message in errorMsg.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DorvaFen.Core.Classes.Security
{
    public static class Cryptography
    {
        public static string Encrypt(string value, string password, out string errorMsg)
        {
            return Encrypt<AesManaged>(value, password, out errorMsg);
        }

        public static string Encrypt<T>(string value, string password, out string errorMsg) where T : SymmetricAlgorithm, new()
        {
            errorMsg = string.Empty;
            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            // A null value throws here, before the try, so the error is not turned into errorMsg.
            byte[] valueBytes = Encoding.UTF8.GetBytes(value);

            byte[] encrypted;
            using (var cipher = new T())
            {
                PasswordDeriveBytes _passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                // 256 bits gives a 32-byte key; a cipher that does not accept that size fails in
                // CreateEncryptor, and the failure is reported through errorMsg.
                byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);

                cipher.Mode = CipherMode.CBC;

                try
                {
                    // The ASCII bytes of the vector must equal the cipher's block size, otherwise
                    // this call throws into the catch.
                    using (ICryptoTransform encryptor = cipher.CreateEncryptor(keyBytes, vectorBytes))
                    {
                        using (MemoryStream to = new MemoryStream())
                        {
                            using (CryptoStream writer = new CryptoStream(to, encryptor, CryptoStreamMode.Write))
                            {
                                writer.Write(valueBytes, 0, valueBytes.Length);
                                // Padding is written only by FlushFinalBlock, so the array is read
                                // after it; with AES and its default PKCS7 padding, a 5-byte input
                                // becomes 16 bytes and 24 Base64 characters.
                                writer.FlushFinalBlock();
                                encrypted = to.ToArray();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    errorMsg = e.Message;
                    return String.Empty;
                }
                finally
                {
                    cipher.Clear();
                }
            }

            return Convert.ToBase64String(encrypted);
        }

        public static string Decrypt(string value, string password, out string errorMsg)
        {
            return Decrypt<AesManaged>(value, password, out errorMsg);
        }

        public static string Decrypt<T>(string value, string password, out string errorMsg) where T : SymmetricAlgorithm, new()
        {
            errorMsg = string.Empty;

            byte[] vectorBytes = Encoding.ASCII.GetBytes(_vector);
            byte[] saltBytes = Encoding.ASCII.GetBytes(_salt);
            // Malformed Base64 throws here, outside the try, instead of setting errorMsg.
            byte[] valueBytes = Convert.FromBase64String(value);

            byte[] decrypted;
            int decryptedByteCount;

            using (var cipher = new T())
            {
                PasswordDeriveBytes _passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                byte[] keyBytes = _passwordBytes.GetBytes(_keySize / 8);

                cipher.Mode = CipherMode.CBC;

                try
                {
                    using (ICryptoTransform decryptor = cipher.CreateDecryptor(keyBytes, vectorBytes))
                    {
                        using (MemoryStream from = new MemoryStream(valueBytes))
                        {
                            using (CryptoStream reader = new CryptoStream(from, decryptor, CryptoStreamMode.Read))
                            {
                                // Padded plaintext is never longer than the ciphertext, so this
                                // buffer always fits; the count kept below trims the unused tail.
                                decrypted = new byte[valueBytes.Length];
                                // A read may return less than asked, so it is repeated to the end.
                                decryptedByteCount = 0;
                                int read;
                                while ((read = reader.Read(decrypted, decryptedByteCount, decrypted.Length - decryptedByteCount)) > 0)
                                    decryptedByteCount += read;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    errorMsg = e.Message;
                    return String.Empty;
                }
                finally
                {
                    cipher.Clear();
                }
            }

            return Encoding.UTF8.GetString(decrypted, 0, decryptedByteCount);
        }

        public static string DefaultKey = "KEY_PLACEHOLDER";

        /// <summary>
        /// Encrypt and Decrypt must see identical values here; changing any of them makes earlier
        /// output undecryptable.
        /// </summary>
        private static int _iterations = 2;
        private static int _keySize = 256;
        private static string _hash = "SHA1";
        private static string _salt = "SALT_PLACEHOLDER";
        private static string _vector = "IV__PLACEHOLDER_";
    }
}
