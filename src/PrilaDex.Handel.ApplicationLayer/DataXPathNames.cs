// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 NoteDataOperationsServiceWithGui).
namespace PrilaDex.Handel.ApplicationLayer
{
    /// <summary>
    /// Root data names of the trade metadata (the first element of a data path); each is the
    /// data element's own name.
    /// </summary>
    public static class DataXPathNames
    {
        public const string SaleDocument = nameof(SaleDocument);
        public const string ForeignOrderDocument = nameof(ForeignOrderDocument);
        public const string OfferDocument = nameof(OfferDocument);
        public const string InventoryDocument = nameof(InventoryDocument);
        public const string PurchaseDocument = nameof(PurchaseDocument);
        public const string Contractor = nameof(Contractor);
        public const string Product = nameof(Product);
    }
}
