// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (001 RelatedElementsDataOperationServiceWithGUI,
// OfferDocumentDataOperationsServiceWithGUI).
namespace PrilaDex.Handel.ApplicationLayer.Documents
{
    /// <summary>
    /// Names of the metadata data elements (tables) that the document services join into data paths
    /// or hand to an edit form; each name is the element's own name in the metadata.
    /// </summary>
    public static class TableNames
    {
        public const string SaleDocument = nameof(SaleDocument);
        public const string ForeignOrderDocument = nameof(ForeignOrderDocument);
        public const string InventoryDocument = nameof(InventoryDocument);
        public const string PurchaseDocument = nameof(PurchaseDocument);
        public const string OfferDocument = nameof(OfferDocument);
        public const string RelatedElements = nameof(RelatedElements);
        public const string RelatedElement = nameof(RelatedElement);
        public const string Details = nameof(Details);
        public const string ContactPersons = nameof(ContactPersons);
    }
}
