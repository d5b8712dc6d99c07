// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF related-parties window and the e-invoice services).
using System.Linq;

namespace PrilaDex.Handel.BusinessLayer.Helpers
{
    /// <summary>
    /// Tax numbers as the KSeF e-invoice writes them: separators (spaces, dashes, dots, slashes) dropped and letters
    /// upper-cased. A Polish NIP is written without a country prefix; an EU VAT number keeps its prefix, which the
    /// e-invoice service reads to tell the country and then removes (RemoveTaxCountryCode).
    /// </summary>
    public static class KsefNipHelper
    {
        public static string NormalizeNip(string nip, string countryCode, bool vies, bool isNipUe = false)
        {
            string value = Clean(nip);
            if (string.IsNullOrEmpty(value))
                return null;

            string country = countryCode?.Trim().ToUpperInvariant();
            if (isNipUe)
            {
                // A VIES-registered number written without its prefix gets the party's country code.
                if (!HasCountryPrefix(value) && vies && !string.IsNullOrEmpty(country) && country != "PL")
                    value = country + value;
                return value;
            }

            if (HasCountryPrefix(value) && (value.StartsWith("PL") || (!string.IsNullOrEmpty(country) && value.StartsWith(country))))
                value = value.Substring(2);
            return value.Length == 0 ? null : value;
        }

        public static string RemoveTaxCountryCode(string nipUe, string countryCode)
        {
            string value = Clean(nipUe);
            if (string.IsNullOrEmpty(value))
                return null;

            string country = countryCode?.Trim().ToUpperInvariant();
            if (!string.IsNullOrEmpty(country) && value.Length > country.Length && value.StartsWith(country))
                value = value.Substring(country.Length);
            return value;
        }

        internal static string Clean(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                return null;
            return new string(number.Where(c => !char.IsWhiteSpace(c) && c != '-' && c != '.' && c != '/').ToArray()).ToUpperInvariant();
        }

        internal static bool HasCountryPrefix(string value)
            => value != null && value.Length > 2 && char.IsLetter(value[0]) && char.IsLetter(value[1]);
    }
}
