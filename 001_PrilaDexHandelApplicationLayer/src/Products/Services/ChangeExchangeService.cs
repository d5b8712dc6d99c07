/*
 * Fills in a product's exchange-rate fields from its currency fields. One method handles the sale
 * side (the base price and each price type), the other the buy side (purchase, other, customs duty
 * and excise costs). Both pick a deal date, then make two passes over the same currency/rate
 * pairs. The first hands each kept positive rate to productTradeDataRepository.ExchangeValue for
 * that currency and date. The second calls ExchangeValue with 0 for pairs whose rate is missing or
 * not positive, or whose currency is the field named by changedFieldPath, and writes the result
 * back. A blank currency always leaves a null rate.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Products;
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Holds no state beyond the two repositories, so each call works only on the Product passed
    /// in.
    /// </summary>
    public class ChangeExchangeService : IChangeExchangeService
    {
        /// <summary>
        /// Only its SuggestingForeignCurrencyRate flag is read; when it is true the deal date moves
        /// from today to WorkAndHolidayDaysHelper.GetLastWorkingDay(today).
        /// </summary>
        private readonly IWorkParametersRepository workParametersRepository;
        /// <summary>
        /// ExchangeValue(currency, date, rate) is called in both passes: with a positive rate,
        /// where the result is ignored, and with 0, where the result becomes the new rate.
        /// </summary>
        private readonly IProductTradeDataRepository productTradeDataRepository;

        public ChangeExchangeService(IWorkParametersRepository workParametersRepository, IProductTradeDataRepository productTradeDataRepository)
        {
            this.workParametersRepository = workParametersRepository;
            this.productTradeDataRepository = productTradeDataRepository;
        }

        /// <summary>
        /// Updates BasePriceExchange and every PriceType's CurrencyExchange; a currency field
        /// matched by changedFieldPath never keeps its old rate and always gets a fresh lookup.
        /// </summary>
        public void ChangeSaleExchange(Product product, string changedFieldPath)
        {
            // One DealDate is used for every ExchangeValue call in this method.
            DateTime DealDate = DateTime.Today;
            if (this.workParametersRepository.SuggestingForeignCurrencyRate())
            {
                DealDate = WorkAndHolidayDaysHelper.GetLastWorkingDay(DealDate);
            }
            double Exchange = 0;

            string BasePriceCurrency = product.BasePriceCurrency.Value;
            IList<PriceType> priceTypes = product.PriceTypes.GetItems<PriceType>();

            // First pass: a base rate is passed on only when the currency is set, the rate is
            // above zero and the currency is not the changed field; e.g. EUR with 4.3 and another
            // field edited sends (EUR, DealDate, 4.3).
            if (!String.IsNullOrWhiteSpace(BasePriceCurrency) && IsExchangeNotNullAndOver0(product.BasePriceExchange.Value) && !product.BasePriceCurrency.IsField(changedFieldPath, false))
            {
                Exchange = product.BasePriceExchange.Value.Value;
                this.productTradeDataRepository.ExchangeValue(product.BasePriceCurrency.Value, DealDate, Exchange);
            }
            // Same test for each price type; this whole pass ends before any call with 0 below, so
            // every rate kept on the product is passed before any is asked for.
            foreach (PriceType priceType in priceTypes)
            {
                if (!String.IsNullOrWhiteSpace(priceType.Currency.Value) && IsExchangeNotNullAndOver0(priceType.CurrencyExchange.Value) && !priceType.Currency.IsField(changedFieldPath, true))
                {
                    Exchange = priceType.CurrencyExchange.Value.Value;
                    this.productTradeDataRepository.ExchangeValue(priceType.Currency.Value, DealDate, Exchange);
                }
            }
            // Second pass: a base rate that met the first-pass test is left untouched here.
            Exchange = 0;
            if (!String.IsNullOrWhiteSpace(BasePriceCurrency))
            {
                // A null, zero or negative rate, or a base currency that was just changed,
                // triggers a lookup; e.g. currency switched to USD: a returned 3.9 is stored,
                // while a returned 0 or less clears the rate to null.
                if (!IsExchangeNotNullAndOver0(product.BasePriceExchange.Value) || product.BasePriceCurrency.IsField(changedFieldPath, false))
                {
                    Exchange = this.productTradeDataRepository.ExchangeValue(BasePriceCurrency, DealDate, 0);
                    if (Exchange > 0)
                    {
                        product.BasePriceExchange.Value = Exchange;
                    }
                    else
                    {
                        product.BasePriceExchange.Value = null;
                    }

                }

            }
            else
            {
                // With no base currency there is no rate to keep, so any value is cleared.
                product.BasePriceExchange.Value = null;
            }

            // Each price type is decided on its own currency and rate, so one failed lookup nulls
            // only that price type's rate.
            foreach (PriceType priceType in priceTypes)
            {
                Exchange = 0;
                if (!String.IsNullOrWhiteSpace(priceType.Currency.Value))
                {
                    if (!IsExchangeNotNullAndOver0(priceType.CurrencyExchange.Value) || priceType.Currency.IsField(changedFieldPath, true))
                    {
                        Exchange = this.productTradeDataRepository.ExchangeValue(priceType.Currency.Value, DealDate, 0);
                        if (Exchange > 0)
                        {
                            priceType.CurrencyExchange.Value = Exchange;
                        }
                        else
                        {
                            priceType.CurrencyExchange.Value = null;
                        }

                    }

                }
                else
                {
                    priceType.CurrencyExchange.Value = null;
                }
            }
        }

        /// <summary>
        /// Buy-side counterpart of ChangeSaleExchange over four fixed pairs:
        /// BuyCurrency/RateOfExchange, CurrencyOfOther/ExchangeRateOfOther,
        /// CustomDutyCurrency/ExchangeRateOfCustomDuty and CurrencyOfExcise/ExchangeRateOfExcise.
        /// </summary>
        public void ChangeBuyExchange(Product product, string changedFieldPath)
        {
            DateTime DealDate = DateTime.Today;
            if (this.workParametersRepository.SuggestingForeignCurrencyRate())
            {
                DealDate = WorkAndHolidayDaysHelper.GetLastWorkingDay(DealDate);
            }

            string BuyCurrency = product.BuyCurrency.Value;
            // First pass, as on the sale side: a pair with a set currency, a positive rate and a
            // currency other than the changed field is passed to ExchangeValue; the four checks
            // are independent.
            if (!String.IsNullOrWhiteSpace(BuyCurrency) && IsExchangeNotNullAndOver0(product.RateOfExchange.Value) && !product.BuyCurrency.IsField(changedFieldPath, false))
            {
                this.productTradeDataRepository.ExchangeValue(BuyCurrency, DealDate, product.RateOfExchange.Value.Value);
            }

            string OtherCurrency = product.CurrencyOfOther.Value;
            if (!String.IsNullOrWhiteSpace(OtherCurrency) && IsExchangeNotNullAndOver0(product.ExchangeRateOfOther.Value) && !product.CurrencyOfOther.IsField(changedFieldPath, false))
            {
                this.productTradeDataRepository.ExchangeValue(OtherCurrency, DealDate, product.ExchangeRateOfOther.Value.Value);
            }

            string CustomsDutyCurrency = product.CustomDutyCurrency.Value;
            if (!String.IsNullOrWhiteSpace(CustomsDutyCurrency) && IsExchangeNotNullAndOver0(product.ExchangeRateOfCustomDuty.Value) && !product.CustomDutyCurrency.IsField(changedFieldPath, false))
            {
                this.productTradeDataRepository.ExchangeValue(CustomsDutyCurrency, DealDate, product.ExchangeRateOfCustomDuty.Value.Value);
            }

            string ExciseCurrency = product.CurrencyOfExcise.Value;
            if (!String.IsNullOrWhiteSpace(ExciseCurrency) && IsExchangeNotNullAndOver0(product.ExchangeRateOfExcise.Value) && !product.CurrencyOfExcise.IsField(changedFieldPath, false))
            {
                this.productTradeDataRepository.ExchangeValue(ExciseCurrency, DealDate, product.ExchangeRateOfExcise.Value.Value);
            }



            // Second pass: all four first-pass calls above come before any call with 0, and each
            // pair is then resolved separately.
            double Exchange = 0;
            if (!String.IsNullOrWhiteSpace(BuyCurrency))
            {
                // E.g. RateOfExchange null with BuyCurrency EUR: ExchangeValue(EUR, DealDate, 0)
                // is called; a returned 4.2 is stored and a returned 0 sets null.
                if (!IsExchangeNotNullAndOver0(product.RateOfExchange.Value) || product.BuyCurrency.IsField(changedFieldPath, false))
                {
                    Exchange = this.productTradeDataRepository.ExchangeValue(BuyCurrency, DealDate, 0);
                    if (Exchange > 0)
                    {
                        product.RateOfExchange.Value = Exchange;
                    }
                    else
                    {
                        product.RateOfExchange.Value = null;
                    }

                }

            }
            else
            {
                product.RateOfExchange.Value = null;
            }
            Exchange = 0;
            if (!String.IsNullOrWhiteSpace(OtherCurrency))
            {
                if (!IsExchangeNotNullAndOver0(product.ExchangeRateOfOther.Value) || product.CurrencyOfOther.IsField(changedFieldPath, false))
                {
                    Exchange = this.productTradeDataRepository.ExchangeValue(OtherCurrency, DealDate, 0);
                    if (Exchange > 0)
                    {
                        product.ExchangeRateOfOther.Value = Exchange;
                    }
                    else
                    {
                        product.ExchangeRateOfOther.Value = null;
                    }

                }

            }
            else
            {
                product.ExchangeRateOfOther.Value = null;
            }
            Exchange = 0;
            if (!String.IsNullOrWhiteSpace(CustomsDutyCurrency))
            {
                if (!IsExchangeNotNullAndOver0(product.ExchangeRateOfCustomDuty.Value) || product.CustomDutyCurrency.IsField(changedFieldPath, false))
                {
                    Exchange = this.productTradeDataRepository.ExchangeValue(CustomsDutyCurrency, DealDate, 0);
                    if (Exchange > 0)
                    {
                        product.ExchangeRateOfCustomDuty.Value = Exchange;
                    }
                    else
                    {
                        product.ExchangeRateOfCustomDuty.Value = null;
                    }

                }

            }
            else
            {
                product.ExchangeRateOfCustomDuty.Value = null;
            }
            Exchange = 0;
            if (!String.IsNullOrWhiteSpace(ExciseCurrency))
            {
                if (!IsExchangeNotNullAndOver0(product.ExchangeRateOfExcise.Value) || product.CurrencyOfExcise.IsField(changedFieldPath, false))
                {
                    Exchange = this.productTradeDataRepository.ExchangeValue(ExciseCurrency, DealDate, 0);
                    if (Exchange > 0)
                    {
                        product.ExchangeRateOfExcise.Value = Exchange;
                    }
                    else
                    {
                        product.ExchangeRateOfExcise.Value = null;
                    }

                }

            }
            else
            {
                product.ExchangeRateOfExcise.Value = null;
            }
        }

        /// <summary>
        /// Returns true only for a value above zero; null, 0 and negative rates count as missing,
        /// so they are never passed on in a first pass and always trigger a lookup in a second
        /// pass.
        /// </summary>
        private bool IsExchangeNotNullAndOver0(Nullable<double> exchange)
        {
            var isNotNullAndOver0 = false;
            if (exchange != null)
            {
                isNotNullAndOver0 = (exchange > 0) ? true : false;
            }
            return isNotNullAndOver0;
        }

    }
}
