/*
 * Contract for preparing, inserting, releasing and deleting documents. PrepareDocuments and
 * InsertDocuments report problems through an ErrorDTO, while release and delete return a bool.
 */
using PrilaDex.FK.Api.CurrencyStorageModule.DTO;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public interface IDocumentService
    {
        object GetITGObject();
        ErrorDTO InsertDocuments(DocumentDTO documentDTO);

        void RestorePostingDate();

        bool ReleaseDocuments(bool delete = false);

        bool DeleteDocument(int id, int yearId);

        ErrorDTO PrepareDocuments(DocumentDTO documentDTO, bool createNumber = true);
    }
}
