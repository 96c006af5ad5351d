/*
 * Decrypts with AES in its default CBC mode with PKCS7 padding, using a fixed IV. The key is
 * either the built-in one or one derived from a password through Rfc2898DeriveBytes with a fixed
 * salt. The string overload decodes Base64, decrypts, and reads the bytes as UTF-8. Both public
 * overloads go through GetKey and the private byte decryptor.
 */
using System.Security.Cryptography;
using System.IO;
using System;
using System.Text;

namespace OEMDatExtractor
{
    /// <summary>
    /// Class that does the xml decoding, binary file decoding
    /// </summary>
    class XMLDecode
    {
        readonly byte[] algorithmKey = new byte[32] /* placeholder: set the real key */;

        readonly byte[] initializationVector = new byte[]
            {
                0xAE, 0x8E, 0xBD, 0xE9, 0x8D, 0xDA, 0x7D, 0x76,
                0xBE, 0x3C, 0xB7, 0x8C, 0xA9, 0x70, 0x00, 0x24
            };

        readonly byte[] salt = new byte[16] /* placeholder: set the real salt */;

        /// <summary>
        /// Null or empty input is returned as is. Non-Base64 input throws FormatException, and a
        /// wrong key normally fails on padding with a CryptographicException.
        /// </summary>
        public string Decrypt(string inputText, string password = null)
        {
            if (string.IsNullOrEmpty(inputText))
            {
                return inputText;
            }

            byte[] key = GetKey(password);

            byte[] decryptedBytes = Decrypt(Convert.FromBase64String(inputText), key);
            return Encoding.UTF8.GetString(decryptedBytes, 0, decryptedBytes.Length);
        }

        public byte[] Decrypt(byte[] input, string password = null)
        {
            byte[] key = GetKey(password);
            return Decrypt(input, key);
        }

        private byte[] Decrypt(byte[] input, byte[] key)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Aes alg = new AesManaged();
                alg.Key = key;
                alg.IV = initializationVector;

                // Disposing the CryptoStream processes the final block and strips padding, which
                // is why ToArray is read only after this block closes.
                using (CryptoStream csDec = new CryptoStream(stream, alg.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    csDec.Write(input, 0, input.Length);
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// A blank password keeps the 32-byte built-in key (AES-256). Any other password yields 16
        /// derived bytes, which switches decryption to AES-128.
        /// </summary>
        private byte[] GetKey(string password)
        {
            byte[] localAlgorithmKey = algorithmKey;
            if (!string.IsNullOrWhiteSpace(password))
            {
                Rfc2898DeriveBytes pwGen = new Rfc2898DeriveBytes(password, salt);
                localAlgorithmKey = pwGen.GetBytes(16);
            }

            return localAlgorithmKey;
        }
    }
}
