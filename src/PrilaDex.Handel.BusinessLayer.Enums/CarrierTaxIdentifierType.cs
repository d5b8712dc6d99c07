// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF transport order checks and the FA(2) carrier mapping,
// where 1 is a Polish NIP, 2 an EU VAT number, 3 another tax identifier and 4 none).

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Kind of tax identifier of a transport carrier, as stored in the KSeF transport order.
    /// </summary>
    public enum CarrierTaxIdentifierType
    {
        NotProvided = 0,
        VatEU = 2,
        TaxIdentifierFromOutsideEU = 3
    }
}
