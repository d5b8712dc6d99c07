/*
 * Opens the details view for a trade document through the HMF navigator, choosing the navigator
 * call by the document's runtime type and passing its Id value.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DocumentInRdfDispatcher : IDocumentInRdfDispatcher
    {
        private readonly IHmfNavigator hmfNavigator;
        public DocumentInRdfDispatcher(IHmfNavigator hmfNavigator)
        {
            this.hmfNavigator = hmfNavigator;
        }
        public void ShowDocumentDetailsInRdf(TradeBaseDocument doc)
        {
            // Only sale, purchase and foreign order documents are handled; any other document
            // type, and null, match no case, so nothing is opened.
            switch (doc)
            {
                case SaleDocument s:
                    hmfNavigator.OpenSaleDocumentDetailsInRDF(s.Id.Value);
                    break;
                case PurchaseDocument p:
                    hmfNavigator.OpenPurchaseDocumentDetailsInRDF(p.Id.Value);
                    break;
                case ForeignOrderDocument f:
                    hmfNavigator.OpenForeignOrderDocumentDetailsInRDF(f.Id.Value);
                    break;
            }
        }
    }
}
