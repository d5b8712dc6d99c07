/*
 * Declares a single operation that shows one document, identified by its integer id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ILorvomexEDocumentsShowService
    {
        void ShowDocumentInSed(int documentId);
    }
}
