// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 PurchaseDocumentDataOperationsServiceWithGUI).
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>Names of the purchase document's metadata data elements.</summary>
    public static class PurchaseDocumentMetadataNames
    {
        public const string PurchaseDocument = nameof(PurchaseDocument);
    }
}
