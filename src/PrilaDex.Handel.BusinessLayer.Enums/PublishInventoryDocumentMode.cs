// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 BonusCorrectionService sets a document's PublishInventoryDocumentMode to FIFO).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>Settlement mode stored in a trade document's PublishInventoryDocumentMode (the record's trybRozliczenia).</summary>
    public enum PublishInventoryDocumentMode : short
    {
        /// <summary>The stored number is not shown by the code; 0 chosen, as ProductSaleMethod.FIFO.</summary>
        FIFO = 0
    }
}
