// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// VAT rate subtypes (the subtyp a rate is found by, IVatRatesRepository.GetBySubTyp), with the
    /// numbers 001 XsltHandelExtension reads for STVAT_ZWOLNIONE (4) and STVAT_PODSTAWOWA (10).
    /// </summary>
    public enum VatRateTypeEnum : short
    {
        ZW = 4,
        Domestic = 10
    }
}
