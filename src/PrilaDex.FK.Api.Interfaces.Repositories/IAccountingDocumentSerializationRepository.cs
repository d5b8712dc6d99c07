/*
 * Writes an XML document, given as a string, to a file path.
 */
namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IAccountingDocumentSerializationRepository
    {
        void ExportDocumentsToXMLFile(string xmlDocString, string filePath);
    }
}
