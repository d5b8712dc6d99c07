// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Stored VAT rate sub-type codes (the subtyp column). The exempt rate is 4, as the document
    /// templates' STVAT_ZWOLNIONE code reads it.
    /// </summary>
    public enum SubTyp : short
    {
        ExemptZw = 4
    }
}
