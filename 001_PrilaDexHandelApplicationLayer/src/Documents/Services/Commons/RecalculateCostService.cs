/*
 * Asks the HMF navigator to recalculate costs for a purchase document, identified by its Id,
 * optionally with UI.
 */
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class RecalculateCostService : IRecalculateCostService
    {
        private readonly IHmfNavigator hmfNavigator;

        public RecalculateCostService(IHmfNavigator hmfNavigator)
        {
            this.hmfNavigator = hmfNavigator;
        }

        public void Recalculate(PurchaseDocument doc, bool withUI = true)
        {
            // withUI defaults to true, so callers get the UI unless they pass false.
            hmfNavigator.RecalculateCost(doc.Id.Value, withUI);
        }
    }
}
