// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the VAT rate dictionary lists compare VatRate.Type with these).

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The VAT rate types the dictionary lists single out: "not subject" and the 0% EU rate.
    /// </summary>
    public static class StVatType
    {
        public const VatRateType vatNp = VatRateType.NP;
        public const VatRateType vatEur0 = VatRateType.ZERO;
    }
}
