// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF related-parties window and the e-invoice services).
namespace PrilaDex.Handel.BusinessLayer.Helpers
{
    /// <summary>The internal identifier (IDWew) of a KSeF party: the unit's NIP, a dash and the unit's own number.</summary>
    public static class KsefInternalIdHelper
    {
        public static string CreateInternalId(string normalizedNip, string unitNumber)
        {
            if (string.IsNullOrWhiteSpace(normalizedNip) || string.IsNullOrWhiteSpace(unitNumber))
                return null;

            string nip = normalizedNip.Trim();
            string unit = unitNumber.Trim();
            // A number already written in the full form is kept as it is.
            if (unit.StartsWith(nip + "-"))
                return unit;
            return nip + "-" + unit;
        }
    }
}
