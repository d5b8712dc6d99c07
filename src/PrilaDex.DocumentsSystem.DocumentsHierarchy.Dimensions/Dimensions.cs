/*
 * Identifiers of document dimensions. Each static class gives a dimension's Guid and, as Symbol, a
 * text name that in every entry equals the class name. The Guid is static readonly and read at run
 * time. Symbol is const and is copied into each calling assembly when it is compiled, so a changed
 * Symbol reaches callers only after they are rebuilt. Renaming a class leaves its Symbol
 * unchanged.
 */
namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions
{
    // Fixed identifiers of the documents hierarchy (document types, dictionaries, dimensions, operation
    // types ...). Values are this build's own: UUIDv5 of "prila-dex:" + the full dotted path; entries
    // that stand for a built-in dictionary of the documents repository take its identifier.
    public static class AgreementsDirection
    {
        public static readonly System.Guid Guid = new System.Guid("bb4fd64c-58e3-55a3-9e18-9416fe054e8a");
        public const string Symbol = "AgreementsDirection";
    }
    /// <summary>
    /// Likewise distinct from Dictionaries.AgreementSources, with a different Guid.
    /// </summary>
    public static class AgreementsSources
    {
        public static readonly System.Guid Guid = new System.Guid("86828751-a880-5108-babd-761eb68df438");
        public const string Symbol = "AgreementsSources";
    }
    public static class Anonymized
    {
        public static readonly System.Guid Guid = new System.Guid("6515927a-ea24-5c1f-8095-a105f3fab6a3");
        public const string Symbol = "Anonymized";
    }
    public static class ForeignDocument
    {
        public static readonly System.Guid Guid = new System.Guid("96455f2e-3379-558a-b9a2-232f6853c18c");
        public const string Symbol = "ForeignDocument";
    }
    public static class IsActive
    {
        public static readonly System.Guid Guid = new System.Guid("b9048671-cb7f-5ec8-808b-56283236f1e8");
        public const string Symbol = "IsActive";
    }
    public static class IsConfirmed
    {
        public static readonly System.Guid Guid = new System.Guid("3c941425-5146-52a8-955c-faf2b84c4582");
        public const string Symbol = "IsConfirmed";
    }
    public static class IsObjection
    {
        public static readonly System.Guid Guid = new System.Guid("4b608387-6e9b-55dc-b5ed-178789abffa4");
        public const string Symbol = "IsObjection";
    }
    /// <summary>
    /// Symbol keeps the class name's casing exactly, including the upper-case UUID ending.
    /// </summary>
    public static class PoohDocumentUUID
    {
        public static readonly System.Guid Guid = new System.Guid("94495eb2-cab9-5d0a-9cef-60657aa7bde0");
        public const string Symbol = "PoohDocumentUUID";
    }
    public static class RecentPoohEventDate
    {
        public static readonly System.Guid Guid = new System.Guid("eb8e23d3-5421-5f02-8a8b-f0b98a4c7c20");
        public const string Symbol = "RecentPoohEventDate";
    }
    /// <summary>
    /// ValidFromDate and ValidToDate are two separate dimensions, each with its own Guid and
    /// Symbol.
    /// </summary>
    public static class ValidFromDate
    {
        public static readonly System.Guid Guid = new System.Guid("23866810-ec66-5857-99de-df5f7b591584");
        public const string Symbol = "ValidFromDate";
    }
    public static class ValidToDate
    {
        public static readonly System.Guid Guid = new System.Guid("2300fe71-cae4-561c-bc5f-be9dc329f0df");
        public const string Symbol = "ValidToDate";
    }
}
