// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF related-parties window and the e-invoice services).
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.BusinessLayer.Helpers
{
    /// <summary>
    /// The "other" tax identifier (NrID) of a KSeF party: the identifier with its white space dropped. The FA(3)
    /// form also drops a leading code of the party's country, which the e-invoice writes apart (KodKraju).
    /// </summary>
    public static class KsefOtherTaxIdHelper
    {
        public static string GetOtherTaxId(string nip, string countryCode, PartyIdentifierType identifierType)
        {
            if (identifierType != PartyIdentifierType.Other && identifierType != PartyIdentifierType.OtherTaxId)
                return null;
            return NormalizeNrIdV3(nip, countryCode);
        }

        public static string NormalizeNrIdV2(string otherTaxId)
        {
            if (string.IsNullOrWhiteSpace(otherTaxId))
                return null;
            return new string(otherTaxId.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        public static string NormalizeNrIdV3(string otherTaxId, string countryCode = null)
        {
            string value = NormalizeNrIdV2(otherTaxId);
            if (value == null)
                return null;

            string country = countryCode?.Trim();
            if (!string.IsNullOrEmpty(country) && value.Length > country.Length
                && value.StartsWith(country, System.StringComparison.OrdinalIgnoreCase))
                value = value.Substring(country.Length);
            return value;
        }
    }
}
