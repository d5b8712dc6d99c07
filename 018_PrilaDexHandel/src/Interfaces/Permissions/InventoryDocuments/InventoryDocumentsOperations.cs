/*
 * Permission strings for inventory documents: card index and document viewing, editing, issuing,
 * removing, exporting and price preview. In each value, the second code repeats the first with an
 * HMF prefix.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.InventoryDocuments
{
    public static class InventoryDocumentsOperations
    {
        public const string ViewCardIndex = "{'Lorvomex':'2301','LorvomexERP':'HMF2301'}";		
        public const string ViewDocument = "{'Lorvomex':'2316','LorvomexERP':'HMF2316'}";		
        public const string EditDocument = "{'Lorvomex':'2315','LorvomexERP':'HMF2315'}";		
        public const string IssueDocument = "{'Lorvomex':'2318','LorvomexERP':'HMF2318'}";		
        public const string RemoveDocument = "{'Lorvomex':'2317','LorvomexERP':'HMF2317'}";		
        /// <summary>
        /// Same value as the export constants for delivery, order, payment and purchase documents.
        /// </summary>
        public const string ExportInventoryDocuments = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
        public const string PreviewPrices = "{'Lorvomex':'2357','LorvomexERP':'HMF2357'}";
    }
}
