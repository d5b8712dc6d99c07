namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.LoginPresentationTypes
{
    // Fixed identifiers of the documents hierarchy (document types, dictionaries, dimensions, operation
    // types ...). Values are this build's own: UUIDv5 of "prila-dex:" + the full dotted path; entries
    // that stand for a built-in dictionary of the documents repository take its identifier.
    public static class Automat
    {
        public static readonly System.Guid Guid = new System.Guid("2a29cf2b-bc18-553c-86f3-4142c052b613");
        public static readonly Symfonia.Common.Defs.IIdentifier Id = new Symfonia.Common.Defs.CIdentifier(Guid);
    }
}
