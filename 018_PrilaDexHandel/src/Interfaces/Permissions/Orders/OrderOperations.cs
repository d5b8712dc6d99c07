/*
 * Permission strings for foreign and own order card indexes, for viewing, creating, editing,
 * removing and exporting orders, and for defining a currency rate.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.Orders
{
    public static class OrderOperations
    {
        public const string ViewForeignOrdersCardIndex = "{'Lorvomex':'2298','LorvomexERP':'HMF2298'}";		
        public const string ViewOwnOrdersCardIndex = "{'Lorvomex':'2299','LorvomexERP':'HMF2299'}";		
        public const string ViewOrder = "{'Lorvomex':'2409','LorvomexERP':'HMF2409'}";		
        /// <summary>
        /// CreateOrder, EditOrder and RemoveOrder hold identical strings, so a lookup by value
        /// cannot tell the three apart.
        /// </summary>
        public const string CreateOrder = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";		
        public const string EditOrder = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";		
        public const string RemoveOrder = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";		
        public const string ExportOrders = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
        public const string DefineCurrencyRate = "{'Lorvomex':'2200','LorvomexERP':'HMF2200'}";
    }
}
