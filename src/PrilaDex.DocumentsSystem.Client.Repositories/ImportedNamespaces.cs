// Namespace that 001 ForeignOrderDocumentDataOperationsServiceWithGUI imports; none of the types it uses
// from it is missing, so it is only declared.
namespace PrilaDex.DocumentsSystem.Client.Repositories { }
