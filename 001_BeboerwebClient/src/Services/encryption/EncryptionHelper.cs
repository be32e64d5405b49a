/*
 * Builds a query string that carries an encrypted token. JSON holding a user id and the current
 * local time is encrypted with AES in CBC mode using the static key and IV fields, then
 * Base64-encoded. A lowercase hex SHA-1 hash of the same plaintext JSON is appended, giving the
 * form "key=<base64>&hashcheck=<hex>".
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Beboerweb.Client.Services.encryption

{
    public static class EncryptionHelper
    {
        private static byte[] key = Encoding.UTF8.GetBytes("YOUR-32-CHARACTER-AES-KEY-HERE!!");
        private static byte[] iv = Encoding.UTF8.GetBytes("YOUR-16-CHAR-IV!");

        public static string GetLink(int userId)
        {
            var keyObject = new
            {
                userId = userId,
                requestTime = DateTime.Now
            };

            var plainBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(keyObject));

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (AesManaged aes = new AesManaged())
                {
                    aes.KeySize = 256;
                    aes.BlockSize = 128;
                    // Key must be 32 bytes and IV 16 bytes to match the sizes set above, or these
                    // setters throw.
                    aes.Key = key;
                    aes.IV = iv;
                    aes.Mode = CipherMode.CBC;

                    using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                        // Closing the CryptoStream writes the final padded block into
                        // memoryStream; ToArray before this would miss the last block.
                        cryptoStream.Close();
                    }
                    byte[] cipherTextBytes = memoryStream.ToArray();

                    var cipherText = Convert.ToBase64String(cipherTextBytes);
                    // The hash is taken over the plaintext JSON bytes, not over the ciphertext.
                    var hash = GetHash(plainBytes);
                    return "key=" + cipherText + "&hashcheck=" + hash;
                }
            }


        }


        /// <summary>
        /// SHA-1 yields 20 bytes, which become 40 hex characters. "{0:x2}" pads each byte to two
        /// lowercase digits, e.g. 0x0A becomes "0a".
        /// </summary>
        private static string GetHash(byte[] s)
        {
            using (var sha1 = new SHA1Managed())
            {
                var hash = sha1.ComputeHash(s);
                var formatted = new StringBuilder(2 * hash.Length);
                foreach (byte b in hash)
                {
                    formatted.AppendFormat("{0:x2}", b);
                }
                return formatted.ToString();
            }
        }
    }
}
