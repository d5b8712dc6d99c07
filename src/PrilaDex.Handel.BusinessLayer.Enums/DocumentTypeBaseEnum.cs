// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written from
// its callers (001 SaleValidatorService).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Base types (BaseDocument.BaseType) of sale documents that the sale validator tells apart: the VAT
    /// invoice (40, the base type 001 checks for an invoice issued from a receipt), the receipt correction
    /// (Correction) and the sale correction (CorrectionPurchase, named so by its callers).
    /// </summary>
    public enum DocumentTypeBaseEnum
    {
        Invoice = 40,
        Correction = 41,
        CorrectionPurchase = 42
    }
}
