/*
 * Turns a string into base64 text that holds a fresh AES-CBC IV followed by the ciphertext, and
 * turns such text back into the string; both methods derive the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RALROVO.InventorySystem.Security
{
    /// <summary>
    /// Encrypts and decrypts the connection strings kept in settings.xml (AES, base64 text).
    /// </summary>
    public static class CEncryption
    {
        /// <summary>
        /// SHA-256 of the fixed text gives 32 bytes, so AES runs with a 256-bit key.
        /// </summary>
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("RALROVO.InventorySystem.Settings"));

        public static string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // Aes.Create picks a random IV, so the same text encrypts differently each time.
                // Example: 13 UTF-8 bytes pad to one 16-byte block, and IV plus block gives 32
                // bytes, or 44 base64 characters.
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The first 16 bytes are the IV and the rest is ciphertext; damaged text or
                // another key usually fails the padding check and throws.
                byte[] iv = data[..aes.IV.Length];
                return Encoding.UTF8.GetString(aes.DecryptCbc(data[iv.Length..], iv));
            }
        }
    }
}
