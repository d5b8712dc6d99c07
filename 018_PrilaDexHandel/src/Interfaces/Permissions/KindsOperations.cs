/*
 * Permission strings for kinds, application settings and dimensioning of unconfirmed and approved
 * positions. ChangeKinds has the same value as FileOperations.ChangeKind.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class KindsOperations
    {
        public const string ChangeStructureOfKinds = "{'Lorvomex':'2260','LorvomexERP':'HMF2260'}";
        public const string ChangeKinds = "{'Lorvomex':'2327','LorvomexERP':'HMF2327'}";		
        public const string ChangeAppSettings = "{'Lorvomex':'2100','LorvomexERP':'HMF2100'}";
        public const string ChangeUnconfirmedPositionDimensioning = "{'Lorvomex':'2372','LorvomexERP':'HMF2372'}";
        public const string ChangeApprovedPositionDimensioning = "{'Lorvomex':'2373','LorvomexERP':'HMF2373'}";        
    }
}
