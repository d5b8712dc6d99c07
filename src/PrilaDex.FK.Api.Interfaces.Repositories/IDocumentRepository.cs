/*
 * Reads a document by year and id, creates documents, and gets the highest registration number for
 * a shortcut, period and number kind. It also reads a document's full evidence number.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDocumentRepository
    {
        DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId);
        int CreateDocument(DocumentDTO document);
        int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int registrationNumberKind);
        string ReadFullEvidenceNumber(short yearId, int documentId);
    }
}
