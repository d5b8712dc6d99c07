using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's document factories (sale, purchase, warehouse documents and
    /// orders: creating, issuing, correcting and deleting them in the host program that runs these parts
    /// inside it, which is not here): each request says so.
    /// </summary>
    public class HmfDocumentFactory : IHmfSaleDocFactory, IHmfPurchaseDocumentFactory, IHmfInventoryDocumentFactory, IHmfOrderFactory
    {
        public void ShowForm(int documentId) => throw NotHere();
        public int IssueDocument(int documentId, string dontLockIds, int nOptimization, bool displayDialog) => throw NotHere();
        public int PublishDocument(int orderId, List<int> storeDocumentIds) => throw NotHere();
        public int CanEditDocument(int documentId) => throw NotHere();
        public int Delete(int documentId) => throw NotHere();
        public IHmfDocumentGenerator CreateNew() => throw NotHere();
        public int CreateCorrect(int documentId) => throw NotHere();
        public int CreatePublishDocumentCorrection(int saleCorrectionId, List<int> storeDocumentIds) => throw NotHere();
        public int CreateInvoice(int orderId) => throw NotHere();
        public int CanEditOffer(int documentId) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Dokumenty programu handlowego tworzy i zatwierdza program handlowy, którego tu nie ma.");
    }
}
