// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// How an advance invoice's position text is made (AdvanceInvoiceParameters.AdvanceInvoiceDescriptionType),
    /// with the ids of the 017 dictionary "AdvanceInvoiceDescriptionType": 1 after the order's positions,
    /// 2 by VAT rates, 4 a general text the user writes.
    /// </summary>
    public enum AdvanceDescriptionType
    {
        FirstOrderEnabled = 1,
        DefaultOrderEnabled = 2,
        DefaultWriteEnabled = 4
    }
}
