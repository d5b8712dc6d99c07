// The program's encryption of the data it stores (ISymmetricCryptographyService), which no part of the first
// commit holds; written from its callers (017's KsefDocumentXmlRepository keeps each document's KSeF XML
// encrypted in the company database): AES with the key that the program's settings give
// (SymmetricCryptographyKey, Base64, 16, 24 or 32 bytes), each value with its own random IV before it.
// No key is built in: without the setting the service says so.
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;

namespace PrilaDex.Common.Interfaces.Cryptography
{
    public class SymmetricCryptographyService : ISymmetricCryptographyService
    {
        public const string KeySetting = "SymmetricCryptographyKey";

        public byte[] Encrypt(byte[] data)
        {
            if (data == null)
                return null;
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                output.Write(cipher, 0, cipher.Length);
                return output.ToArray();
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            if (data == null)
                return null;
            using (var aes = CreateAes())
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
            }
        }

        private static Aes CreateAes()
        {
            var key = ConfigurationManager.AppSettings[KeySetting];
            if (string.IsNullOrEmpty(key))
                throw new InvalidOperationException("W ustawieniach programu nie podano klucza szyfrowania danych (" + KeySetting + ").");
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Convert.FromBase64String(key);
            return aes;
        }
    }
}
