// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written from
// its callers (the purchase validator and the purchase VAT rate choice).
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Base types (BaseType) of purchase documents, numbered as the purchase document kinds are stored
    /// (70 the simplified purchase bill, whose cost is its gross value: PurchaseDocument.IsVat50EnabledForBaseType;
    /// 99 and 100 the VAT RR invoice and its correction).
    /// </summary>
    public enum DokumentSymbolFlaga
    {
        PurchaseReceipt = 70,
        PurchaseReceiptCorrection = 71,
        PurchaseInvoiceRR = 99,
        PurchaseInvoiceRRCorrection = 100
    }
}
