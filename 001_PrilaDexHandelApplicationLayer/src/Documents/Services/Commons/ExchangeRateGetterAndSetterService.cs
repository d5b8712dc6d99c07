/*
 * Keeps a trade document's exchange rate and its PIT exchange rate in line with its currency, then
 * recalculates position values. A currency edit fetches fresh rates through the currency manager,
 * and the lookup differs between sale and purchase documents. An exchange rate edit on a currency
 * document that is not an invoice is copied into the PIT rate. Callers pass the edited field's
 * path, so that field must already hold its new value. For sale documents the caller also passes
 * the old value, which is kept so the price-list recalculation can compare rates.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.DTO.Currency;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Tools;
using PerformanceMeterScope = Symfonia.Common.Defs.PerformanceMeterScope;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ExchangeRateGetterAndSetterService : IExchangeRateGetterAndSetterService
    {
        private readonly IHmfCurrencyManager hmfCurrencyManager;
        private readonly IVatCalculationService vatCalculationService;
        private readonly ISalePositionCalculationService _salePositionCalculationService;
        public ExchangeRateGetterAndSetterService(
            IHmfCurrencyManager hmfCurrencyManager,
            IVatCalculationService vatCalculationService,
            ISalePositionCalculationService salePositionCalculationService)
        {
            this.hmfCurrencyManager = hmfCurrencyManager;
            this.vatCalculationService = vatCalculationService;
            _salePositionCalculationService = salePositionCalculationService;
        }

        public bool IsCurrencyChanged(TradeBaseDocument doc, string path)
        {
            // Is true only when the path names this document's currency field; the is-changed
            // checks below work the same way.
            return doc.Currency.IsField(path);
        }

        public bool IsExchangeRateChanged(TradeBaseDocument doc, string path)
        {
            return doc.ExchangeRate.IsField(path);
        }

        public bool IsCurrencyOrExchangeRateChanged(TradeBaseDocument doc, string path)
        {
            return IsCurrencyChanged(doc, path) || IsExchangeRateChanged(doc, path);
        }

        public void ValueChanged(TradeBaseDocument doc, string path)
        {
            // Currency edits on trade documents that are neither sale nor purchase documents
            // change nothing here.
            if (doc != null && doc.Currency.IsField(path))
            {
                if (doc is SaleBaseDocument saleDoc)
                {
                    UpdateAfterCurrencyChange(saleDoc);
                }
                else if (doc is PurchaseDocument purchaseDoc)
                {
                    UpdateAfterCurrencyChange(purchaseDoc);
                }
            }
            else if (doc != null && doc.ExchangeRate.IsField(path) && doc.IsCurrencyDocumentAndNotInvoice())
            {
                // Mirrors the edited rate into the PIT rate, so both rates stay equal on currency
                // documents that are not invoices.
                doc.ExchangeRatePIT.Value = doc.ExchangeRate.Value;
            }
        }

        private void UpdateAfterCurrencyChange(SaleBaseDocument tradeDoc)
        {
            if (tradeDoc.IsCurrencyDocument() == false)
            {
                return;
            }

            // Takes the rate for the VAT rate date, the register date, the document type and the
            // base type. A result of zero or less is stored as 1.
            decimal exchangeRate = (decimal)hmfCurrencyManager.GetExchangeRate(tradeDoc.Currency.Value, tradeDoc.InRegisterDate.Value, tradeDoc.GetCurrencyExchangeRateDateForVat(), tradeDoc.DocumentTypeShortcut.Value, tradeDoc.BaseType.Value);
            tradeDoc.ExchangeRate.Value = exchangeRate > 0 ? exchangeRate : 1;

            var pitDate = tradeDoc.GetCurrencyExchangeRateDateForPit();
            var vatDate = tradeDoc.GetCurrencyExchangeRateDateForVat();
            // The VAT-based rate is reused for PIT when both dates match or the document is a
            // currency non-invoice. If the first lookup returned 0, the PIT rate also falls back
            // to 1.
            if (pitDate != vatDate && tradeDoc.IsCurrencyDocumentAndNotInvoice() == false)
            {
                exchangeRate = (decimal)hmfCurrencyManager.GetCurrencyRateForDate(tradeDoc.Currency.Value, true, tradeDoc.GetCurrencyExchangeRateDateForPit(), false);
            }

            tradeDoc.ExchangeRatePIT.Value = exchangeRate > 0 ? exchangeRate : 1;
        }

        private void UpdateAfterCurrencyChange(PurchaseDocument tradeDoc)
        {
            if (tradeDoc.IsCurrencyDocument() == false)
            {
                return;
            }

            // Purchase documents look up by the VAT rate date alone, with the same fallback to 1
            // for a rate of zero or less.
            decimal exchangeRate = (decimal)hmfCurrencyManager.GetCurrencyRateForDate(tradeDoc.Currency.Value, true, tradeDoc.GetCurrencyExchangeRateDateForVat(), false);
            tradeDoc.ExchangeRate.Value = exchangeRate > 0 ? exchangeRate : 1;
            if (tradeDoc.IsCurrencyDocumentAndNotInvoice())
            {
                // Non-invoice currency documents keep the PIT rate equal to the VAT rate, so no
                // second lookup is made.
                tradeDoc.ExchangeRatePIT.Value = tradeDoc.ExchangeRate.Value;
                return;
            }

            exchangeRate = (decimal)hmfCurrencyManager.GetCurrencyRateForDate(tradeDoc.Currency.Value, true, tradeDoc.GetCurrencyExchangeRateDateForPit(), false);
            tradeDoc.ExchangeRatePIT.Value = exchangeRate > 0 ? exchangeRate : 1;
        }

        public void RevertNonPositiveExchangeRate(TradeBaseDocument doc, bool exchangeRateChanged, bool exchangeRatePitChanged, decimal? previousExchangeRate)
        {
            bool exchangeRateNotPositive = doc.ExchangeRate.Value == null || doc.ExchangeRate.Value <= 0;
            bool exchangeRatePitNotPositive = doc.ExchangeRatePIT.Value == null || doc.ExchangeRatePIT.Value <= 0;

            // Only a field the caller marks as changed is checked. Once either check fails, every
            // changed field is reset to 1, not just the bad one. For example, rate changed to 0
            // and PIT changed to 3 both become 1.
            if ((exchangeRateChanged && exchangeRateNotPositive) || (exchangeRatePitChanged && exchangeRatePitNotPositive))
            {
                RevertExchangeRate(doc, exchangeRateChanged, exchangeRatePitChanged, previousExchangeRate, true);
            }
        }

        public void RevertExchangeRate(TradeBaseDocument doc, bool exchangeRateChanged, bool exchangeRatePitChanged, decimal? previousExchangeRate, bool setDefaultValue = false)
        {
            // Both fields get the same value, so the previous exchange rate also becomes the PIT
            // rate when that is reverted.
            var defaultValue = 1;
            if (exchangeRateChanged)
            {
                doc.ExchangeRate.Value = setDefaultValue ? defaultValue : previousExchangeRate;
            }

            if (exchangeRatePitChanged)
            {
                doc.ExchangeRatePIT.Value = setDefaultValue ? defaultValue : previousExchangeRate;
            }
        }

        public void UpdateVatValueWithExchangeRate(TradeBaseDocument doc, string fieldPath)
        {
            if (IsCurrencyOrExchangeRateChanged(doc, fieldPath))
            {
                ValueChanged(doc, fieldPath);
                // Recalculates net, VAT and gross of every position after the new rates are set.
                vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);
            }
        }

        private static bool ShouldCalculatePositionsBasedOnPriceList(SaleBaseDocument doc, string fieldPath, object oldValue)
        {
            if (doc.Currency.IsField(fieldPath))
            {
                return true;
            }

            if (doc.ExchangeRate.IsField(fieldPath))
            {
                // Each flag is true for a decimal other than exactly 1, so the result is true only
                // when the rate moves to or from 1. For example, 1 to 4.2 gives true, 4.2 to 4.3
                // gives false, and a null old value counts as false.
                var wasBaseCurrency = oldValue is decimal old && old != 1;
                var isBaseCurrency = doc.ExchangeRate.Value is decimal val && val != 1;
                return wasBaseCurrency != isBaseCurrency;
            }

            return false;
        }

        public void ReacalculateDocumentWithExchangeRate(SaleBaseDocument doc, string fieldPath, object oldValue)
        {
            using (new PerformanceMeterScope($"ReacalculateDocumentWithExchangeRate doctype={doc.DocumentTypeShortcut.Value}, docId={doc.Id.Value}"))
            {
                // Stores the currency and rate from before the edit, taking the edited one from
                // oldValue, because ValueChanged next overwrites the rates. A missing rate
                // defaults to 1.
                var oldRateData = new CurrencyRate()
                {
                    Currency = doc.Currency.IsField(fieldPath) ? (string)oldValue : doc.Currency.Value,
                    Rate = (doc.ExchangeRate.IsField(fieldPath) ? (decimal?)oldValue : doc.ExchangeRate.Value).GetValueOrDefault(1),

                };

                ValueChanged(doc, fieldPath);
                // A price-list recalculation of all positions replaces the plain VAT recalculation
                // below, so it returns early. Prices are re-derived after a rate change only for
                // sale documents related to a foreign order.
                if (ShouldCalculatePositionsBasedOnPriceList(doc, fieldPath, oldValue))
                {
                    _salePositionCalculationService.ExecutePositionsRecalculate(new PrilaDex.Handel.Interfaces.Services.Documents.PositionsRecalculateRequest()
                    {
                        FieldPath = fieldPath,
                        Document = doc,
                        Calculation = BusinessLayer.Enums.RecalculateVariant.AllPositions,
                        RecalculatePriceAfterExchangeRateChanged = doc is SaleDocument def && def.RelatedToForeignOrder.Value,
                        OldExchangeRate = oldRateData,
                        RecalculateOnceVatAfterExchangeRateChanged = true,
                    });
                    return;
                }
            }

            // Runs when the edit causes no price-list recalculation, including edits of neither
            // currency nor rate.
            vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);
        }

        public void ReCalculateSettlementOfAdvanceInvoices(SaleDocument doc)
        {
            _salePositionCalculationService.ReCalculateSettlementOfAdvanceInvoices(doc);
        }
    }
}
