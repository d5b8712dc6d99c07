namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>
    /// Names under which the documents system module saves its resources (classifications and their definitions).
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// The documents system's module code (its application code, as 002's EDS worker names it).
        /// </summary>
        public const string DocumentSystemModuleCode = "EDS";

        /// <summary>
        /// The data type name of the records the documents system classifies: its documents.
        /// </summary>
        public static readonly string DocumentSystemClassificationDataTypeName = typeof(PrilaDex.Documents.IDocument).FullName;

        /// <summary>
        /// The description of the attachment that keeps a document type's display definition (XML).
        /// </summary>
        public const string DisplayDocumentTypeAttachmentDescription = "Definicja prezentacji typu dokumentów";
    }
}
