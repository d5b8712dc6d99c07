using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PrilaDex.Manufacturing.Common
{
    /// <summary>
    /// Text protected with a pass phrase: AES-256-CBC, the key derived from the pass phrase with
    /// PBKDF2 (1000 rounds) and a random 32-byte salt; the stored text is Base64 of salt, IV and cipher
    /// text. Protects settings such as MANUFACTURE_DOCTOBUFOR.
    /// </summary>
    public static class StringCipher
    {
        private const int KeyBytes = 32;
        private const int SaltBytes = 32;
        private const int IvBytes = 16;
        private const int DerivationIterations = 1000;

        /// <summary>The plain text of cipherText; null when it is empty or was not made with this pass phrase.</summary>
        public static string DecryptString(string cipherText, string passPhrase)
        {
            if (string.IsNullOrEmpty(cipherText))
                return null;
            try
            {
                var all = Convert.FromBase64String(cipherText);
                if (all.Length <= SaltBytes + IvBytes)
                    return null;
                var salt = all.Take(SaltBytes).ToArray();
                var iv = all.Skip(SaltBytes).Take(IvBytes).ToArray();
                var data = all.Skip(SaltBytes + IvBytes).ToArray();
                using (var password = new Rfc2898DeriveBytes(passPhrase, salt, DerivationIterations))
                using (var aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    using (var decryptor = aes.CreateDecryptor(password.GetBytes(KeyBytes), iv))
                    using (var stream = new MemoryStream(data))
                    using (var crypto = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
                    using (var reader = new StreamReader(crypto, Encoding.UTF8))
                        return reader.ReadToEnd();
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
