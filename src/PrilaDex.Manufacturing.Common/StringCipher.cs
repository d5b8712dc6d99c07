// Stand-in for the product's setting cipher: the scheme that protects company-bound settings such as
// MANUFACTURE_DOCTOBUFOR is not shown by any part, and a made-up one would let anyone write a setting
// that passes the check that reads it. Nothing decrypts here, so that check keeps refusing.
namespace PrilaDex.Manufacturing.Common
{
    public static class StringCipher
    {
        /// <summary>The plain text of cipherText: none is known without the product's scheme (null).</summary>
        public static string DecryptString(string cipherText, string passPhrase)
        {
            return null;
        }
    }
}
