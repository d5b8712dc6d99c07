/*
 * Declares recalculating a trade position's value, with three optional flags defaulting to false
 * that mark a changed value, gross value or VAT rate id, plus a document recalculation after a
 * price-kind change.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ITradeBasePositionCalculationService
    {
        void CalculatePositionValue(TradeBasePositionLight position, TradeBaseDocument doc,
            bool positionValueChanged = false, bool positionValueGrossChanged = false, bool positionVatRateIdChanged = false);

        void CalculateDocumentAfterPriceKindValueChanged(TradeBaseDocument document);
}
}
