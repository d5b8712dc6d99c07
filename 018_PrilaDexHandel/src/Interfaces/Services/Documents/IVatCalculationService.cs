using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Calculates net, VAT and gross amounts and VAT registers for trade documents.
    /// </summary>
    public interface IVatCalculationService
    {
        void UpdateFooterValues(TradeBaseDocument doc);

        /// <summary>
        /// Recalculates amounts for the position with the given node id; node id 0 (the default)
        /// recalculates all positions. isVatRateManuallyModified defaults to false.
        /// </summary>
        TradeBaseDocument CalculateNetVatGrossValues(TradeBaseDocument doc, int nodeId = 0,
            int positionVatRateId = 0, bool isVatRateManuallyModified = false);

        TradeBaseDocument CalculateNetVatGrossValuesAllPositions(TradeBaseDocument doc);
        TradeBaseDocument RecalculateVatRatesSum(TradeBaseDocument doc,
            IList<TradeBasePositionLight> tradePositions = null);

        /// <summary>
        /// The bool result reports the outcome of the register update for the position.
        /// </summary>
        bool UpdateVatRegister(TradeBasePosition pos, TradeBaseDocument doc);
        bool UpdateVatRegister(TradeBasePositionLight pos, TradeBaseDocument doc);
        void UpdateVatRegisters(TradeBaseDocument doc);
        /// <summary>
        /// Returns null when no default rate applies to a new purchase line.
        /// </summary>
        int? GetVatRateIdForNewPosition(PurchaseDocument document);

        int GetVatRateIdForPosition(PurchaseDocument doc, int? procuctVatRateId);
    }
}
