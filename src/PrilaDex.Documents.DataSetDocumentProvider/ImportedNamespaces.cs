// Namespace that 004 DocumentSystemPlugin imports; none of the types it uses from it is missing, so it is only declared.
namespace PrilaDex.Documents.DataSetDocumentProvider { }
