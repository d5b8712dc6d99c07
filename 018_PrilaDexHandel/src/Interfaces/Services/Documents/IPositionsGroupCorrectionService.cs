/*
 * Supports group correction of chosen sale document positions: showing the correction window,
 * picking the positions to change, computing the maximum discount, and warning before discounts
 * are overridden.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPositionsGroupCorrectionService
    {
        PopupServiceResult ShowGroupCorrectionWindow(SaleBaseDocument doc, List<int> selectedPositions);
        decimal GetMaxDiscountValue(SaleBaseDocument doc, GroupCorrection groupCorrection);
        List<SaleBasePositionLight> GetPositionsToChange(SaleBaseDocument doc, GroupCorrection detail);
        void ShowOverrideDiscountMessage(SaleBaseDocument doc, IList<SaleBasePositionLight> positionsToChange);
    }
}
