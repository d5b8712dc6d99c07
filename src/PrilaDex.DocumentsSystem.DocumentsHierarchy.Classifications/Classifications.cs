namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications
{
    // Fixed identifiers of the documents hierarchy (document types, dictionaries, dimensions, operation
    // types ...). Values are this build's own: UUIDv5 of "prila-dex:" + the full dotted path; entries
    // that stand for a built-in dictionary of the documents repository take its identifier.
    public static class Main
    {
        public static readonly System.Guid Guid = new System.Guid("8f5eb292-2ff2-521e-a3a0-574a75c82bbb");
    }
    public static class SendingInvoicesAgreements
    {
        public static readonly System.Guid Guid = new System.Guid("c2c49485-fe84-5e3a-8202-ca966cb127ea");
    }
}
