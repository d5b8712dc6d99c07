/*
 * Permission strings for price lists: viewing them, editing lists already used in documents, and
 * editing lists in general.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class PriceListsOperations
    {
        public const string ViewPriceLists = "{'Lorvomex':'2350','LorvomexERP':'HMF2350'}";		
        public const string EditPriceListsUsedInDocuments = "{'Lorvomex':'2351','LorvomexERP':'HMF2351'}";		
        public const string EditPriceLists = "{'Lorvomex':'2352','LorvomexERP':'HMF2352'}";
    }
}
