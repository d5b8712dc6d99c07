// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the base type stored on a sale document, BaseType).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>Base type numbers of sale-side documents as stored in a document's BaseType.</summary>
    public enum SaleBaseType : short
    {
        /// <summary>Sale (VAT) invoice; the one that can be issued to a receipt.</summary>
        SaleInvoice = 40,
        DeliveryNote = 41,
        ForeignOrder = 45,
        AdvanceInvoice = 158,
        AdvanceInvoiceSettlement = 160
    }
}
