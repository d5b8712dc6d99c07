/*
 * Document calculation entry points. They recalculate one position, calculate VAT with the same
 * request and result types as ICalculateVat, load product info for a position by product id, and
 * work out a sale document's payment deadline from the sale date, the issue date and a payment
 * delay.
 */
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DTO.VAT;
using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfDocumentCalculator
    {
        PositionRecalculationResult RecalculatePosition(PositionRecalculationRequest request);
        VatCalculationResult CalculateVate(VatCalculationRequest request);
        DocumentProductInfoDTO GetPositionProductInfo(int productId);

        /// <summary>
        /// LMO.CSLSSetting
        /// </summary>
        DateTime CalculateSaleDocumentPaymentDeadline(DateTime? saleDate, DateTime? issueDate, int PaymentDelay);
    }
}
