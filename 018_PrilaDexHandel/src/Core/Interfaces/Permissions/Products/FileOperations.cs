/*
 * Holds permission codes for file-level product operations. Each code is a single-quoted
 * JSON-style object that maps two keys to code strings.
 */
namespace PrilaDex.Handel.Core.Interfaces.Permissions.Products
{
    public static class FileOperations
    {
        /// <summary>
        /// In every value, the second code repeats the first code with a letter prefix added.
        /// </summary>
        public const string ChangeCatalog = "{'Symfonia':'2326','SymfoniaERP':'HMF2326'}";
        public const string ChangeKind = "{'Symfonia':'2327','SymfoniaERP':'HMF2327'}";
        public const string ChangeMarker = "{'Symfonia':'2328','SymfoniaERP':'HMF2328'}";
        public const string ChangeDocumentDimensions = "{'Symfonia':'2375','SymfoniaERP':'HMF2375'}";
        public const string ChangeAccountingSchema = "{'Symfonia':'2322','SymfoniaERP':'HMF2322'}";
        public const string ChangeReservationMode = "{'Symfonia':'2311','SymfoniaERP':'HMF2311'}";
    }
}
