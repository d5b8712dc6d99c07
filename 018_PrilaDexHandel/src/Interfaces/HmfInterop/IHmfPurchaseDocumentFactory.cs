/*
 * Combines the shared document factory and generator DTO factory contracts, and adds
 * CreateCorrect, which takes a document id and returns an int.
 */
using PrilaDex.Handel.Interfaces.DataPersistence;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfPurchaseDocumentFactory: IHmfDocumentFactory, IDTOFactory<IHmfDocumentGenerator>
    {
        int
            CreateCorrect(int documentId);
    }
}
