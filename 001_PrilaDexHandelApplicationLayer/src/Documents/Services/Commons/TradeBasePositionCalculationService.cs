/*
 * Recalculates the prices and values of trade document positions from whichever side, net or
 * gross, the document's price kind makes leading, rounding each result with the rounding service.
 * CalculatePositionValue derives the other unit price and both values, then writes the position's
 * price properties back into the document's position collection.
 * CalculateDocumentAfterPriceKindValueChanged first converts each position's newly leading price
 * from the old one, reruns CalculatePositionValue on it and finally lets the VAT service recompute
 * net, VAT and gross values over all positions. When VAT was edited by hand, conversions add or
 * subtract a per-unit VAT amount instead of applying the rate.
 */
using AutoMapper.Internal;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Serwis do liczenia wartości pozycji dokumentu
    /// </summary>
    public class TradeBasePositionCalculationService : ITradeBasePositionCalculationService
    {
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IPriceRoundService priceRoundService;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly ITaxCategoryService _taxCategoryService;
        private readonly IPriceCalculationService _priceCalculationService;

        public TradeBasePositionCalculationService(
            IVatRatesRepository vatRatesRepository,
            IPriceRoundService priceRoundService, 
            IVatCalculationService vatCalculationService, 
            ITaxCategoryService taxCategoryService, IPriceCalculationService priceCalculationService)
        {
            this.vatRatesRepository = vatRatesRepository;
            this.priceRoundService = priceRoundService;
            _vatCalculationService = vatCalculationService;
            _taxCategoryService = taxCategoryService;
            _priceCalculationService = priceCalculationService;
        }

        /// <summary>
        /// Metoda aktualizująca wartości pozycji dokumentu handlowego w zależności od ceny netto lub brutto w zależności od wybranego typu cen dokumentu
        /// </summary>
        /// <param name="position">Pozycja dokumentu</param>
        /// <param name="doc">Dokument</param>
        public void CalculatePositionValue(TradeBasePositionLight position, TradeBaseDocument doc, bool positionValueChanged = false, bool positionValueGrossChanged = false, bool positionVatRateIdChanged = false)
        {
            // If no rate is found for the id, 0 is used below, so net and gross prices come out
            // equal unless VAT was edited by hand.
            var vatRate = vatRatesRepository.GetById(position.VatRateId);
            // Per-unit VAT amount used when VAT was edited by hand, e.g. ValueVat 23 over Quantity
            // 10 gives 2.3; a zero quantity divides by one instead of throwing.
            var oldVatRate = position.ValueVat / (position.Quantity != decimal.Zero ? position.Quantity : decimal.One);

            var isGross = doc.PriceKind.Value == 1; //przechowywane NetGross

            if (isGross)
            {
                // A gross value the caller just changed is kept, as is any gross value on a
                // correction whose VAT rate changed.
                if (!positionValueGrossChanged && !(doc.IsCorrection.Value && positionVatRateIdChanged))
                {
                    position.ValueGross = priceRoundService.RoundPrice(position.Quantity * position.PriceGross);
                }

                // Example: gross price 123 at rate 0.23 gives 123 / 1.23 = 100; with VAT edited by
                // hand at 20 per unit it gives 103.
                position.Price = priceRoundService.RoundPrice(gross2netPrice(position.PriceGross, vatRate?.Value ?? 0, oldVatRate, position.IsVatModifiedManually), (PriceRounding)position.PriceRounding);
                position.Value = priceRoundService.RoundPrice(position.Quantity * position.Price);
            }
            else
            {
                if (!positionValueChanged && !(doc.IsCorrection.Value && positionVatRateIdChanged))
                {
                    position.Value = priceRoundService.RoundPrice(position.Quantity * position.Price);
                }

                position.PriceGross = priceRoundService.RoundPrice(net2grossPrice(position.Price, vatRate?.Value ?? 0, oldVatRate, position.IsVatModifiedManually), (PriceRounding)position.PriceRounding);
                position.ValueGross = priceRoundService.RoundPrice(position.Quantity * position.PriceGross);
            }

            // SetItem gets the same price property list that
            // CalculateDocumentAfterPriceKindValueChanged reads positions with, so both methods
            // work on the same set of fields.
            position._Modified = true;
            doc.DocumentPositions.SetItem(position, TradeBasePositionLightPropertyHelper.GetPricesProperties);
        }

        private decimal net2grossBody(decimal net, decimal vatValue) => net + vatValue;
        /// <summary>
        /// Example: net 100 at rate 0.23 gives 123; with VAT edited by hand at 20 per unit it gives
        /// 120.
        /// </summary>
        private decimal net2grossPrice(decimal net, double vatRateValue, decimal oldVatValue, bool isVatModifiedManually)
        {
            if (isVatModifiedManually)
            {
                return net2grossBody(net, oldVatValue);
            }

            return net2grossBody(net, (decimal)vatRateValue * net);
        }

        /// <summary>
        /// A rate of -1 divides by 1, so the gross amount is returned unchanged.
        /// </summary>
        private decimal gross2netBodyVatRate(decimal gross, double vatRateValue) => gross / (decimal)(vatRateValue != -1 ? 1 + vatRateValue : 1);

        private decimal gross2netBodyVatValue(decimal gross, decimal vatValue) => gross - vatValue;

        private decimal gross2netPrice(decimal gross, double vatRateValue, decimal oldVatValue, bool isVatModifiedManually)
        {
            if (isVatModifiedManually)
            {
                return gross2netBodyVatValue(gross, oldVatValue);
            }

            return gross2netBodyVatRate(gross, vatRateValue);
        }

        /// <summary>
        /// Metoda służąca do zmiany wartości pozycji dokumentu po zmianie wartości PriceKind z netto/brutto na brutto/netto
        /// </summary>
        public void CalculateDocumentAfterPriceKindValueChanged(TradeBaseDocument document)
        {
            var positions = document.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.GetPricesProperties);
            var isGross = document.PriceKind.Value == 1; //przechowywane NetGross

            foreach (var position in positions)
            {
                var vatRate = vatRatesRepository.GetById(position.VatRateId);
                if (isGross)
                {
                    // Gross just became leading, so its price is rebuilt from the stored net price
                    // before the values are recalculated; the else branch does the reverse.
                    position.PriceGross = priceRoundService.RoundPrice(_priceCalculationService.Net2Gross(position.Price, vatRate?.Value ?? 0));
                }
                else
                {
                    position.Price = priceRoundService.RoundPrice(_priceCalculationService.Gross2Net(position.PriceGross, vatRate?.Value ?? 0));
                }

                // Called with all change flags false, so both values are recomputed from the new
                // leading price.
                CalculatePositionValue(position, document);
            }

            // Runs once after the loop so the totals see every updated position.
            _vatCalculationService.CalculateNetVatGrossValuesAllPositions(document);
        }
    }
}
