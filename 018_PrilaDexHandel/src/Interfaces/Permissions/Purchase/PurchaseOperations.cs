/*
 * Permission strings for purchase documents, in the same two-key form as the other operation
 * classes: card index and document viewing, editing, issuing, removal and export.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.Purchase
{
    public static class PurchaseOperations
    {
        public const string ViewCardIndex = "{'Lorvomex':'2060','LorvomexERP':'HMF2302'}";		
        public const string ViewDocument = "{'Lorvomex':'2358','LorvomexERP':'HMF2358'}";		
        public const string EditDocument = "{'Lorvomex':'2050','LorvomexERP':'HMF2050'}";		
        public const string IssueDocument = "{'Lorvomex':'2240','LorvomexERP':'HMF2240'}";		
        public const string RemoveDocument = "{'Lorvomex':'2170','LorvomexERP':'HMF2170'}";		
        public const string ExportPurchaseDocuments = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";    
    }
}
