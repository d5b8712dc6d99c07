/*
 * Inventory document factory: the shared document operations, generators created through
 * CreateNew, and CreateCorrect for a document id.
 */
using PrilaDex.Handel.Interfaces.DataPersistence;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfInventoryDocumentFactory : IHmfDocumentFactory, IDTOFactory<IHmfDocumentGenerator>
    {
        int CreateCorrect(int documentId);
    }
}
