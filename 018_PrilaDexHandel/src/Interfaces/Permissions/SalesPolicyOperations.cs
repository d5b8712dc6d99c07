/*
 * Permission strings for negotiating prices and discounts, either in general or for selected
 * contractors or products, and for viewing the sale documents list.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class SalesPolicyOperations
    {
        public const string NegotiatePricesAndDiscounts = "{'Lorvomex':'2110','LorvomexERP':'HMF2110'}";
        public const string NegotiatePricesForSelectedContractors = "{'Lorvomex':'2111','LorvomexERP':'HMF2111'}";
        public const string NegotiatePricesForSelectedProducts = "{'Lorvomex':'2112','LorvomexERP':'HMF2112'}";
        public const string ViewSaleDocumentsList = "{'Lorvomex':'2300','LorvomexERP':'HMF2300'}";
    }
}
