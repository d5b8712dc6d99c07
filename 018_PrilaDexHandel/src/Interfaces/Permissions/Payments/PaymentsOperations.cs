/*
 * Permission strings for payment documents: card index view, editing, cancelling, removing,
 * exporting, and issuing by cash, bank or other means. Every value uses the two-key form, with the
 * HMF-prefixed code under the second key.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.Payments
{
    public static class PaymentsOperations
    {
        public const string ViewCardIndex = "{'Lorvomex':'2307','LorvomexERP':'HMF2307'}";		
        public const string EditDocument = "{'Lorvomex':'2320','LorvomexERP':'HMF2320'}";		
        public const string CancelDocument = "{'Lorvomex':'2268','LorvomexERP':'HMF2268'}";		
        public const string RemoveDocument = "{'Lorvomex':'2269','LorvomexERP':'HMF2269'}";		
        /// <summary>
        /// Cash, other and bank issuing each have a distinct code.
        /// </summary>
        public const string IssueDocumentWithCash = "{'Lorvomex':'2270','LorvomexERP':'HMF2270'}";		
        public const string IssueDocumentWithOther = "{'Lorvomex':'2272','LorvomexERP':'HMF2272'}";		
        public const string IssueDocumentWithBank = "{'Lorvomex':'2271','LorvomexERP':'HMF2271'}";		
        public const string ExportPaymentsDocuments = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
    }
}
