/*
 * Order factory: the shared document operations and generator creation, plus creating an invoice
 * from an order and checking whether an offer can be edited.
 */
using PrilaDex.Handel.Interfaces.DataPersistence;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfOrderFactory : IHmfDocumentFactory, IDTOFactory<IHmfDocumentGenerator>
    {
        int CreateInvoice(int orderId);
        int CanEditOffer(int documentId);
    }
}
