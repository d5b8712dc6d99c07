using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace PrilaDex.Security.Signatures
{
    /// <summary>Helpers on the certificates of signatures.</summary>
    public static class SignatureService
    {
        /// <summary>
        /// The attributes of an X.500 distinguished name (CN, O, C ...) with their values, the first value where an
        /// attribute repeats; null when the text is not a distinguished name.
        /// </summary>
        public static Dictionary<string, string> SplitX500DistinguishedName(string distinguishedName)
        {
            if (string.IsNullOrEmpty(distinguishedName))
                return null;
            string decoded;
            try
            {
                decoded = new X500DistinguishedName(distinguishedName).Decode(X500DistinguishedNameFlags.UseNewLines | X500DistinguishedNameFlags.DoNotUsePlusSign);
            }
            catch (Exception)
            {
                return null;
            }
            var parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in decoded.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                if (!parts.ContainsKey(key))
                    parts.Add(key, value);
            }
            return parts;
        }
    }
}
