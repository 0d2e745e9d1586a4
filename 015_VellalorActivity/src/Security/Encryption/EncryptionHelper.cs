/*
 * Derives a 32-byte AES key (AES-256) once, using PBKDF2 with 1000 iterations over fixed strings.
 * Encrypt puts a random IV before the cipher text and Base64-encodes the whole. Decrypt takes the
 * IV back from the first block and decrypts the rest. Null passes through both methods as null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Security.Encryption
{
    /// <summary>
    /// Encrypts the passwords the engine sends to the Web API and decrypts the ones stored in
    /// settings: AES with a random IV put ahead of the cipher text, as Base64.
    /// </summary>
    public static class EncryptionHelper
    {
        /// <summary>
        /// Computed once at type initialisation, so the same key serves every call and every run of
        /// the process.
        /// </summary>
        private static readonly byte[] _Key = new Rfc2898DeriveBytes("Vellalor.Activity", VellalorEncoding.Default.GetBytes("ActivityEngine"), 1000).GetBytes(32);

        public static string Encrypt(string value)
        {
            if (value == null) return null;

            using (var aes = Aes.Create())
            using (var stream = new MemoryStream())
            {
                aes.Key = _Key;
                aes.GenerateIV();
                // The IV is written before the CryptoStream starts, so Decrypt finds it at offset
                // 0.
                stream.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the final padded block, so ToArray must come
                // after this block ends.
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = VellalorEncoding.Default.GetBytes(value);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string Decrypt(string value)
        {
            if (value == null) return null;

            var data = Convert.FromBase64String(value);
            using (var aes = Aes.Create())
            {
                aes.Key = _Key;
                // AES BlockSize is 128 bits, so the IV is 16 bytes, the same length Encrypt wrote.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    // TransformFinalBlock also strips the padding; data shorter than 16 bytes
                    // already fails at Array.Copy.
                    var bytes = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return VellalorEncoding.Default.GetString(bytes);
                }
            }
        }
    }
}
