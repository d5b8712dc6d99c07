/*
 * Document operations keyed by id: show a form, issue, publish an order with a list of store
 * document ids, check whether a document can be edited, and delete. All but ShowForm return an int
 * result.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfDocumentFactory
    {
        void ShowForm(int documentId);

        int IssueDocument(int documentId, string dontLockIds, int nOptimization, bool displayDialog);

        int PublishDocument(int orderId, List<int> storeDocumentIds);

        int CanEditDocument(int documentId);


        /// <summary>
        /// Delete document with specified identifier.
        /// </summary>
        int Delete(int documentId);
    }
}
