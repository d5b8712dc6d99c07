/*
 * Permission strings for file-level changes: catalog, kind, marker, document dimensions,
 * accounting schema and reservation mode. ChangeCatalog and ChangeKind hold the same strings as
 * CatalogsOperations.ChangeCatalogs and KindsOperations.ChangeKinds.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class FileOperations
    {
        public const string ChangeCatalog = "{'Lorvomex':'2326','LorvomexERP':'HMF2326'}";
        public const string ChangeKind = "{'Lorvomex':'2327','LorvomexERP':'HMF2327'}";
        public const string ChangeMarker = "{'Lorvomex':'2328','LorvomexERP':'HMF2328'}";
        public const string ChangeDocumentDimensions = "{'Lorvomex':'2375','LorvomexERP':'HMF2375'}";
        public const string ChangeAccountingSchema = "{'Lorvomex':'2322','LorvomexERP':'HMF2322'}";
        public const string ChangeReservationMode = "{'Lorvomex':'2311','LorvomexERP':'HMF2311'}";
    }
}
