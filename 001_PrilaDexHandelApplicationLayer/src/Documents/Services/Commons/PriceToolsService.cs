/*
 * Groups pricing helpers for position currencies. It fetches an exchange rate for a date through
 * the currency manager, applies a rate to a base price, asks the pricing service which currency a
 * position's price is quoted in, and provides two rounding routines. The class holds no state
 * beyond its three injected services, so its methods can be called in any order.
 */
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Pricing;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PriceToolsService : IPriceToolsService
    {
        private readonly IPriceService priceService;
        private readonly IHmfCurrencyManager hmfCurrencyManager;
        private readonly IPriceRepository priceRepository;

        public PriceToolsService(IPriceService priceService, IHmfCurrencyManager hmfCurrencyManager, IPriceRepository priceRepository)
        {
            this.priceService = priceService;
            this.hmfCurrencyManager = hmfCurrencyManager;
            this.priceRepository = priceRepository;
        }

        public decimal GetPositionCurrencyRate(string docCurrency, DateTime operationDate)
        {
            // If the first lookup returns zero, the same lookup is repeated with the second
            // argument set to true; a second zero is returned as 0.
            var positionRateValue = hmfCurrencyManager.GetCurrencyRateWithoutFactorForDate(docCurrency, false, operationDate, true, true);
            if (positionRateValue == 0)
            {
                positionRateValue = hmfCurrencyManager.GetCurrencyRateWithoutFactorForDate(docCurrency, true, operationDate, true, true);
            }

            return Convert.ToDecimal(positionRateValue);
        }

        public decimal ComputePositionBasePriceWithPositonCurrencyRate(decimal basePrice, decimal posCurrencyRate, decimal docCurrencyRate)
        {
            // Converts by plain multiplication with no rounding: a base price of 10 at position
            // rate 4.5 gives 45.
            return basePrice * posCurrencyRate;
        }

        public string GetPosCurrency(short priceGroup, int productId, int productKindId, int contractorId, int contractorKindId,
                                    int departmentId, DateTime date, decimal quantity, DocumentBaseTypeEnum documentBaseType,
                                    int positionId, bool productRegularPriceOnly)
        {
            // Builds the same parameters as PriceCalculationService.AdjustValueByPrice, but
            // returns only the currency of the price found.
            var parameters = new PriceCalculationParameters
            {
                PriceTypeId = priceGroup,
                ProductId = productId,
                ProductKindId = productKindId,
                ContractorId = contractorId,
                ContractorKindId = contractorKindId,
                DepartmentId = departmentId,
                Date = date,
                IncludeProductPrice = true,
                Amount = quantity,
                UsePeriodPricing = true,
                DocumentBaseType = documentBaseType,
                PositionId = positionId,
                ProductRegularPriceOnly = productRegularPriceOnly
            };

            var priceRepositoryDTO = priceService.GetPrice(parameters);
            return priceRepositoryDTO.Currency;
        }

        public decimal RoundPrice(decimal d, int decimals, System.MidpointRounding mode)
        {
            // pow is 1 for zero or positive decimals, so the value is rounded to that many places.
            // For negative decimals pow is 10^-decimals: with -2, 1234 becomes 12.34, rounds to 12
            // and returns 1200.
            decimal pow = Math.Max(1M, (decimal)Math.Pow(10, -decimals));
            return Math.Round(d / pow, Math.Max(0, decimals), mode) * pow;
        }

        /// <summary>
        /// Mirrors PriceRoundService.RoundPrice on raw short codes, except that the five and six
        /// decimal codes have no case here. Like every other unlisted code, they return the price
        /// unchanged.
        /// </summary>
        public decimal RoundPrice(decimal price, short priceRounding = -1)
        {
            switch (priceRounding)
            {
                case (short)PriceRounding.Hundreds:
                    return Math.Round(price / 100, 0, MidpointRounding.AwayFromZero) * 100;
                case (short)PriceRounding.Tens:
                    return Math.Round(price / 10, 0, MidpointRounding.AwayFromZero) * 10;
                case (short)PriceRounding.Digits:
                    return Math.Round(price, 0, MidpointRounding.AwayFromZero);
                case (short)PriceRounding.OneDecimalPlace:
                    return Math.Round(price, 1, MidpointRounding.AwayFromZero);
                case (short)PriceRounding.TwoDecimalPlaces:
                    return Math.Round(price, 2, MidpointRounding.AwayFromZero);
                case (short)PriceRounding.ThreeDecimalPlaces:
                    return Math.Round(price, 3, MidpointRounding.AwayFromZero);
                case (short)PriceRounding.FourDecimalPlaces:
                    return Math.Round(price, 4, MidpointRounding.AwayFromZero);
                default:
                    return price;
            }
        }
    }
}
