using System;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DTO.VAT;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's document calculator (a position's price from price lists and
    /// discounts, the VAT of a document's positions by its calculation method and corrections, in the host
    /// program that runs these parts inside it, which is not here): each request says so.
    /// </summary>
    public class HmfDocumentCalculator : IHmfDocumentCalculator, ICalculateVat
    {
        public PositionRecalculationResult RecalculatePosition(PositionRecalculationRequest request) => throw NotHere();
        public VatCalculationResult CalculateVate(VatCalculationRequest request) => throw NotHere();
        public VatCalculationResult Calculate(VatCalculationRequest request) => throw NotHere();
        public DocumentProductInfoDTO GetPositionProductInfo(int productId) => throw NotHere();
        public DateTime CalculateSaleDocumentPaymentDeadline(DateTime? saleDate, DateTime? issueDate, int PaymentDelay) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Pozycje i VAT dokumentu przelicza program handlowy, którego tu nie ma.");
    }
}
