/*
 * Permission strings for delivery documents. ExportDeliveryDocuments has the same value as the
 * export constants in the inventory, order, payment and purchase classes.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.InventoryDocuments
{
    public static class DeliveryDocumentsOperations
    {
        public const string ViewCardIndex = "{'Lorvomex':'2360','LorvomexERP':'HMF2360'}";		
        public const string ViewDocument = "{'Lorvomex':'2361','LorvomexERP':'HMF2361'}";
        public const string ExportDeliveryDocuments = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
    }
}
