// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>The tax identifier kind stored with a KSeF transport carrier (CarrierTaxIdentifierType): 1 NIP,
    /// 2 EU VAT number, 3 another tax id, 4 none, as the e-invoice services read the stored numbers.</summary>
    public enum KsefTaxIdentificationType
    {
        PL = 1,
        UE = 2,
        Other = 3,
        NoTaxIdentifier = 4
    }
}
