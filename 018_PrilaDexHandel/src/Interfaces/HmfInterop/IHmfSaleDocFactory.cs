/*
 * Sale counterpart of the purchase document factory: it inherits the same two factory contracts
 * and CreateCorrect, and adds a correction call that also receives store document ids.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DataPersistence;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfSaleDocFactory: IHmfDocumentFactory, IDTOFactory<IHmfDocumentGenerator>
    {
        int
            CreateCorrect(int documentId);

        /// <summary>
        /// Takes a sale correction id and a list of store document ids, and returns an int.
        /// </summary>
        int CreatePublishDocumentCorrection(int saleCorrectionId, List<int> storeDocumentIds);
    }
}
