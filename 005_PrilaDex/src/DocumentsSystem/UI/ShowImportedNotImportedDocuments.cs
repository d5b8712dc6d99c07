namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Określa, które dokumenty mają być pokazywane ze względu na stan importu.
    /// </summary>
    public enum ShowImportedNotImportedDocuments
    {
        /// <summary>
        /// Dokumenty zaimportowane i niezaimportowane.
        /// </summary>
        ShowImportedAndNotImported = 1,
        /// <summary>
        /// Tylko dokumenty zaimportowane.
        /// </summary>
        ShowOnlyImported = 2,
        /// <summary>
        /// Tylko dokumenty niezaimportowane.
        /// </summary>
        ShowOnlyNotImported = 4,
    }
}
