using System;
using System.Linq;

namespace Symfonia.PL.Common.eArchive.API.Tools
{
    /// <summary>Writes tax numbers and bank accounts in the form that the KSeF invoice structure takes.</summary>
    public static class KsefContractFormater
    {
        /// <summary>The country prefix of a VAT-EU number ("DE123456789" gives "DE"); null when the number has none.</summary>
        public static string GetPrefixFromNIP(string nip)
        {
            string value = (nip ?? string.Empty).Trim();
            if (value.Length >= 2 && char.IsLetter(value[0]) && char.IsLetter(value[1]))
                return value.Substring(0, 2).ToUpperInvariant();
            return null;
        }

        /// <summary>The tax number without separators and without the given country prefix ("PL 123-456-78-90" with "PL"
        /// gives "1234567890").</summary>
        public static string FormatNIP(string nip, string prefix)
        {
            if (nip == null)
                return null;
            string value = new string(nip.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
            string country = (prefix ?? string.Empty).Trim().ToUpperInvariant();
            if (country.Length > 0 && value.StartsWith(country, StringComparison.Ordinal))
                value = value.Substring(country.Length);
            return value;
        }

        /// <summary>A domestic account as its digits alone (the "PL" prefix, spaces and dashes dropped); a foreign one
        /// as given, trimmed.</summary>
        public static string FormatAccountNumber(bool isDomestic, string accountNumber)
        {
            if (accountNumber == null)
                return null;
            if (!isDomestic)
                return accountNumber.Trim();
            return new string(accountNumber.Where(char.IsDigit).ToArray());
        }

        /// <summary>Whether a bank is a Polish one: its SWIFT/BIC code names Poland (letters 5-6 "PL"), or no code is
        /// given.</summary>
        public static bool IsDomesticBank(string swiftBic)
        {
            string code = (swiftBic ?? string.Empty).Trim().ToUpperInvariant();
            if (code.Length == 0)
                return true;
            return code.Length >= 6 && code.Substring(4, 2) == "PL";
        }
    }
}
