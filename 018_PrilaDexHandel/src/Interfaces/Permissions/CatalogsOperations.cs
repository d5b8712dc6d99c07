/*
 * Permission strings for catalogs, each a single-quoted object that maps two keys to codes.
 * ChangeCatalogs holds the same value as FileOperations.ChangeCatalog.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class CatalogsOperations
    {
        public const string ChangeStructureOfCatalogs = "{'Lorvomex':'2250','LorvomexERP':'HMF2250'}";		
        public const string ChangeCatalogs = "{'Lorvomex':'2326','LorvomexERP':'HMF2326'}";
    }
}
