// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Where the contractor data of a trade document is verified (work parameter 1246). A stored 0
    /// is no member and reads as VAT_Status.
    /// </summary>
    public enum ContractorDataVerificationSource
    {
        VAT_Status = 1,
        ChackStatusInKAS = 2
    }
}
