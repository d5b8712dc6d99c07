/*
 * Pairs a Can check with a Clear action for a document's contractor, receiver and non-payer
 * contractor, each pair taking the same document and edit-mode flag.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces
{
    public interface IDocumentContractorClearer
    {
        bool CanClearDocumentContractor(BaseDocument baseDoc, bool editMode);
        void ClearDocumentContractor(BaseDocument baseDoc, bool editMode);
        /// <summary>
        /// The receiver and non-payer pairs need a TradeBaseDocument.
        /// </summary>
        bool CanClearDocumentReceiver(TradeBaseDocument baseDoc, bool editMode);
        void ClearDocumentReceiver(TradeBaseDocument tradeBaseDoc, bool editMode);
        bool CanClearDocumentNonPayerContractor(TradeBaseDocument baseDoc, bool editMode);
        void ClearDocumentNonPayerContractor(TradeBaseDocument tradeBaseDoc, bool editMode);
    }
}
