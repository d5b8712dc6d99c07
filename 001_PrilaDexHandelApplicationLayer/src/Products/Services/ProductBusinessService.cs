/*
 * Recalculates the sale prices of a product's price types from its net base price, base-price
 * exchange rate, VAT rate, margin or overhead mode and rounding code. The public overloads take
 * either a Product, which is copied into a ProductCalculationDTO, recalculated and copied back, or
 * the DTO itself. Each run first refreshes the base-price exchange rate, then applies
 * per-price-type formulas that add VAT, apply margin or overhead, convert to the price type's
 * currency and round. A price type may point through its selling price type's LinkId to another
 * price type of the same product, which is recalculated alongside it. Exchange rates come from the
 * trade data repository for today or, when the work parameters ask for it, for the last working
 * day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class ProductBusinessService : IProductBusinessService
    {
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IProductTradeDataRepository productTradeDataRepository;
        private readonly ISellingPriceTypesRepository sellingPriceTypesRepository;
 
        public ProductBusinessService(ITradeDictionaryElementsService tradeDictionaryElementsService, IWorkParametersRepository workParametersRepository,
            IDateTimeProvider dateTimeProvider, IProductTradeDataRepository productTradeDataRepository, ISellingPriceTypesRepository sellingPriceTypesRepository)
        {
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.workParametersRepository = workParametersRepository;
            this.dateTimeProvider = dateTimeProvider;
            this.productTradeDataRepository = productTradeDataRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
        }

        public void RecalculateSalePrices(Product product, string changedField)
        {
            ProductCalculationDTO dto = ConvertProductToCalculationDTO(product);

            // Only these fields trigger price-type recalculation for a Product; for any other
            // field the base-price exchange rate is still refreshed.
            var trackedFields = new[] { "BasePriceNetto", "BasePriceCurrency", "BasePriceExchange", "PriceRounding", "ValueVAT" };
            RecalculateSalePrices(dto, changedField, trackedFields);

            UpdateProductFromCalculationDTO(product, dto);
        }

        /// <summary>
        /// A null trackedFields means every changed field triggers recalculation.
        /// </summary>
        public void RecalculateSalePrices(ProductCalculationDTO product, string changedField, string[] trackedFields = null)
        {
            UpdateProductExchange(product, changedField);

            if (trackedFields == null || trackedFields.Contains(changedField))
            {
                RecalculatePriceTypes(product, changedField);
            }
        }

        /// <summary>
        /// Converts the net base price to the local currency, for example BasePriceNetto 100 with
        /// BasePriceExchange 4.5 gives 450, then reprices each active price type.
        /// </summary>
        private void RecalculatePriceTypes(ProductCalculationDTO product, string changedField)
        {
            IList<PriceType> priceTypeList = product.PriceTypes;
            double basePrice = (double)product.BasePriceNetto;
            if (product.BasePriceExchange != null && product.BasePriceExchange != 0)
            {
                basePrice *= product.BasePriceExchange.Value;
            }
            // CurrencyValue is used as a fraction, so a rate of 0.23 turns 100 net into 123 gross
            // in the formulas below.
            var vatRate = (tradeDictionaryElementsService.GetElement("VatRates", product.ValueVAT) as TradeDictionaryElement).CurrencyValue;
            bool isOverhead = workParametersRepository.IsOverhead();
            int priceRounding = product.PriceRounding;
            // Active linked price types are repriced by their own pass of this loop, so only
            // inactive linked ones are handled inside it.
            foreach (var priceType in priceTypeList.Where(priceType => priceType.IsActive.Value))
            {
                RecalculatePriceType(priceType, basePrice, vatRate, isOverhead, priceRounding, changedField);

                var linked = FindLinked(priceType, product);
                if (linked != null)
                {
                    if (!linked.IsActive.Value)
                    {
                        RecalculatePriceType(linked, basePrice, vatRate, isOverhead, priceRounding, changedField);
                    }
                }
            }
        }

        public void RecalculatePriceType(Product product, PriceType type, string changedField)
        {
            ProductCalculationDTO dto = ConvertProductToCalculationDTO(product);

            RecalculatePriceType(dto, type, changedField);

            UpdateProductFromCalculationDTO(product, dto);
        }

        /// <summary>
        /// Reprices a single price type according to which field was edited; changes to other
        /// fields only refresh the base-price exchange rate.
        /// </summary>
        public void RecalculatePriceType(ProductCalculationDTO product, PriceType type, string changedField)
        {
            var vatRate = (tradeDictionaryElementsService.GetElement("VatRates", product.ValueVAT) as TradeDictionaryElement).CurrencyValue;
            bool isOverhead = workParametersRepository.IsOverhead();
            int priceRounding = product.PriceRounding;

            UpdateProductExchange(product, changedField);
            double basePrice = (double)product.BasePriceNetto;
            if (product.BasePriceExchange != null && product.BasePriceExchange > 0)
            {
                basePrice *= product.BasePriceExchange.Value;
            }

            // Margin and overhead are kept consistent, so the edited one drives the other before
            // pricing. The linked type copies both values when either type is active.
            if (changedField == "Margin" || changedField == "Overhead")
            {
                UpdateMarginOrOverhead(type, changedField == "Overhead");
                if (type.IsActive.Value)
                {
                    RecalculatePriceType(type, basePrice, vatRate, isOverhead, priceRounding, changedField);
                }

                var linked = FindLinked(type, product);
                if (linked != null && (linked.IsActive.Value || type.IsActive.Value))
                {
                    linked.Margin.Value = type.Margin.Value;
                    linked.Overhead.Value = type.Overhead.Value;
                    RecalculatePriceType(linked, basePrice, vatRate, isOverhead, priceRounding, changedField);
                }
            }

            if (changedField == "Currency" || changedField == "CurrencyExchange")
            {
                if (type.IsActive.Value)
                {
                    RecalculatePriceType(type, basePrice, vatRate, isOverhead, priceRounding, changedField);
                }
            }

            // Activating a price type prices it and its linked type; deactivating one changes
            // nothing.
            if (changedField == "IsActive" && type.IsActive.Value)
            {
                RecalculatePriceType(type, basePrice, vatRate, isOverhead, priceRounding, changedField);
                var linked = FindLinked(type, product);
                if (linked != null)
                {
                    RecalculatePriceType(linked, basePrice, vatRate, isOverhead, priceRounding, changedField);
                }
            }

            // After a sale price edit, margin or overhead may be derived back from the entered
            // price.
            if (changedField == "SalePrice")
            {
                UpdatePriceTypeExchange(type, changedField);
                if (workParametersRepository.ShouldCalculateMarginOrOverheadBasedOnSalePrice())
                {
                    UpdateMarginOrOverheadAfterSalePriceChange(type, isOverhead, basePrice, vatRate);
                }

                var linked = FindLinked(type, product);
                if (linked != null)
                {
                    linked.Margin.Value = type.Margin.Value;
                    linked.Overhead.Value = type.Overhead.Value;

                    // The linked type's base is the edited sale price converted to local net. For
                    // example, gross 123 with no rate (1.0) and VAT 0.23 gives 100. A null
                    // isOverhead then copies that base without adding margin.
                    basePrice = type.SalePrice.Value * type.CurrencyExchange.Value.GetValueOrDefault(1.0);
                    if (type.Brutto.Value == "Brutto")
                    {
                        basePrice /= (1 + vatRate);
                    }
                    RecalculatePriceType(linked, basePrice, vatRate, null, priceRounding, changedField);
                }
            }
        }

        /// <summary>
        /// The sale price is the base, plus VAT for gross types, then margin or overhead, then
        /// divided by the type's exchange rate and rounded. For example, base 100 gross at 0.23
        /// gives 123; a 20% margin gives 147.6, while a 20% overhead gives 123/0.8 = 153.75. With a
        /// rate of 4 the margin result becomes 36.9.
        /// </summary>
        private void RecalculatePriceType(PriceType type, double basePrice, double vatRate, bool? isOverhead, int priceRounding, string changedField)
        {
            UpdatePriceTypeExchange(type, changedField);

            if (type.Brutto.Value == "Brutto")
            {
                basePrice *= (1 + vatRate);
            }

            double salePrice = basePrice;

            // A null isOverhead leaves the price at the base with no markup; callers use this for
            // linked types priced from another type's sale price.
            if (isOverhead.HasValue)
            {
                if (isOverhead.Value)
                {
                    salePrice = basePrice / (1 - type.Overhead.Value / 100.0);
                }
                else
                {
                    salePrice = basePrice * (1 + type.Margin.Value / 100.0);
                }
            }

            if (type.CurrencyExchange.Value.GetValueOrDefault() > 0)
            {
                salePrice /= type.CurrencyExchange.Value.Value;
            }

            type.SalePrice.Value = PriceRounding(priceRounding, salePrice);
        }

        /// <summary>
        /// Reverses the pricing formula. The sale price is turned into local currency and net of
        /// VAT, then compared with the base. For example, 147.6 gross at 0.23 gives 120 against a
        /// base of 100, which is a 20% margin or a 16.67% overhead.
        /// </summary>
        private void UpdateMarginOrOverheadAfterSalePriceChange(PriceType type, bool isOverhead, double basePrice, double vatRate)
        {
            double salePrice = type.SalePrice.Value;
            if (type.CurrencyExchange.Value != null && type.CurrencyExchange.Value > 0)
            {
                salePrice *= type.CurrencyExchange.Value.Value;
            }
            if (type.Brutto.Value == "Brutto")
            {
                salePrice /= (1 + vatRate);
            }

            if (isOverhead)
            {
                type.Overhead.Value = salePrice == 0 ? 0 : Math.Round(((salePrice - basePrice) / salePrice) * 100.0, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                type.Margin.Value = basePrice == 0 ? 0 : Math.Round((salePrice / basePrice - 1) * 100.0, 2, MidpointRounding.AwayFromZero);
            }

            // The counterpart value is recomputed from the value just derived, so margin and
            // overhead stay paired.
            UpdateMarginOrOverhead(type, isOverhead);
        }

        /// <summary>
        /// Margin on cost and overhead on price are converted into each other. An overhead of 20
        /// gives a margin of 20/0.8 = 25, and a margin of 25 gives an overhead of 25/1.25 = 20. A
        /// zero denominator yields 0 instead of dividing.
        /// </summary>
        private void UpdateMarginOrOverhead(PriceType type, bool isOverhead)
        {
            if (isOverhead)
            {
                double overhead = type.Overhead.Value / 100.0;
                type.Margin.Value = 1 - overhead == 0 ? 0 : Math.Round(100.0 * overhead / (1 - overhead), 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                double margin = type.Margin.Value / 100.0;
                type.Overhead.Value = margin + 1 == 0 ? 0 : Math.Round(100.0 * margin / (margin + 1), 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// The rate is refreshed when a base-price currency or exchange field is edited, or when a
        /// currency is set but no rate is stored. A currency change forces a fresh lookup rather
        /// than keeping the old rate.
        /// </summary>
        private void UpdateProductExchange(ProductCalculationDTO product, string changedField)
        {
            if (changedField == "BasePriceExchange" ||
                changedField == "BasePriceCurrency" ||
                changedField == "SuggestedBasePriceCurrency" ||
                changedField == "SuggestedBasePriceExchange" ||
                (!String.IsNullOrEmpty(product.BasePriceCurrency) && product.BasePriceExchange == null))
            {
                product.BasePriceExchange = UpdateExchange(changedField == "BasePriceCurrency" || changedField == "SuggestedBasePriceCurrency", product.BasePriceCurrency, product.BasePriceExchange.GetValueOrDefault());
            }
        }

        /// <summary>
        /// An edited exchange rate is kept as entered, while a currency change or a missing rate
        /// triggers a lookup.
        /// </summary>
        private void UpdatePriceTypeExchange(PriceType type, string changedField)
        {
            if (changedField == "CurrencyExchange" ||
                changedField == "Currency" ||
                (!String.IsNullOrEmpty(type.Currency.Value) && type.CurrencyExchange.Value == null))
            {
                type.CurrencyExchange.Value = UpdateExchange(changedField != "CurrencyExchange", type.Currency.Value, type.CurrencyExchange.Value.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Returns the rate to store: null without a currency. Otherwise it keeps the given
        /// positive rate unless the currency changed; if not, it takes the repository rate and
        /// falls back to null when that rate is not positive.
        /// </summary>
        private double? UpdateExchange(bool currencyChanged, string currency, double exchange)
        {
            double? result = exchange;
            var date = dateTimeProvider.Now.Date;
            if (workParametersRepository.SuggestingForeignCurrencyRate())
            {
                date = WorkAndHolidayDaysHelper.GetLastWorkingDay(date);
            }

            // A positive rate kept for an unchanged currency is passed to the repository with the
            // date; the returned value is not used.
            if (!string.IsNullOrEmpty(currency) && exchange > 0 && !currencyChanged)
            {
                productTradeDataRepository.ExchangeValue(currency, date, exchange);
            }

            if (!string.IsNullOrEmpty(currency))
            {
                if (!(exchange > 0) || currencyChanged)
                {
                    // Passing 0 requests the repository's rate for the date; a non-positive answer
                    // leaves the price without a rate.
                    exchange = productTradeDataRepository.ExchangeValue(currency, date, 0);
                    if (exchange > 0)
                    {
                        result = exchange;
                    }
                    else
                    {
                        result = null;
                    }
                }
            }

            if (string.IsNullOrEmpty(currency))
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns null when the selling price type has no positive LinkId or when the product has
        /// no price type with that id. It also returns null when the linked sale price is already
        /// marked changed, so that price is not overwritten by propagation.
        /// </summary>
        private PriceType FindLinked(PriceType type, ProductCalculationDTO product)
        {
            var sellingPriceType = sellingPriceTypesRepository.GetById(type.PriceTypeId.Value);
            var link = sellingPriceType?.LinkId;
            if (!link.HasValue || link <= 0)
            {
                return null;
            }
            var linked = product.PriceTypes.FirstOrDefault(x => x.PriceTypeId.Value == link.GetValueOrDefault());
            if (linked == null || linked.SalePrice.IsChanged)
            {
                return null;
            }

            return linked;
        }

        /// <summary>
        /// Rounds half away from zero. Codes 0, 1 and 2 keep 2, 1 and 0 decimals; 3 and 4 round to
        /// tens and hundreds, so 147.6 becomes 150 and 100; 51 and 52 keep 3 and 4 decimals. Any
        /// other code leaves the value unrounded.
        /// </summary>
        private double PriceRounding(int roundingParameter, double value)
        {
            switch (roundingParameter)
            {
                case 0:
                    value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                    break;
                case 1:
                    value = Math.Round(value, 1, MidpointRounding.AwayFromZero);
                    break;
                case 2:
                    value = Math.Round(value, 0, MidpointRounding.AwayFromZero);
                    break;
                case 3:
                    value = Math.Round(value / 10.0, 0, MidpointRounding.AwayFromZero) * 10.0;
                    break;
                case 4:
                    value = Math.Round(value / 100.0, 0, MidpointRounding.AwayFromZero) * 100.0;
                    break;
                case 51:
                    value = Math.Round(value, 3, MidpointRounding.AwayFromZero);
                    break;
                case 52:
                    value = Math.Round(value, 4, MidpointRounding.AwayFromZero);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Price types are taken from the product's collection as they are; only the scalar fields
        /// are read from their value wrappers.
        /// </summary>
        private ProductCalculationDTO ConvertProductToCalculationDTO(Product product)
        {
            return new ProductCalculationDTO
            {
                BasePriceCurrency = product.BasePriceCurrency.Value,
                BasePriceNetto = product.BasePriceNetto.Value,
                BasePriceExchange = product.BasePriceExchange.Value,
                PriceRounding = product.PriceRounding.Value,
                ValueVAT = product.ValueVAT.Value,
                PriceTypes = product.PriceTypes.GetItems<PriceType>()
            };
        }

        /// <summary>
        /// Only the five scalar fields are written back; PriceTypes is not assigned to the product.
        /// </summary>
        private void UpdateProductFromCalculationDTO(Product product, ProductCalculationDTO calculation)
        {
            product.BasePriceCurrency.Value = calculation.BasePriceCurrency;
            product.BasePriceNetto.Value = calculation.BasePriceNetto;
            product.BasePriceExchange.Value = calculation.BasePriceExchange;
            product.PriceRounding.Value = calculation.PriceRounding;
            product.ValueVAT.Value = calculation.ValueVAT;
        }
    }
}
