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

        /// <summary>
        /// The worker's numeric identifier ("Identyfikator liczbowy") made from the worker's identifier
        /// text, and back: with encode each character becomes its character code in three digits
        /// ("A1" gives "065049"); without, each three digits become the character again. The scheme is
        /// this program's own (the terminal compares the stored value as it is).
        /// </summary>
        public static string EncodeDecode(string text, bool encode)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var result = new System.Text.StringBuilder();
            if (encode)
            {
                foreach (char c in text)
                    result.Append(((int)c % 1000).ToString("000"));
            }
            else
            {
                for (int i = 0; i + 3 <= text.Length; i += 3)
                    result.Append((char)int.Parse(text.Substring(i, 3)));
            }
            return result.ToString();
        }
    }
}
