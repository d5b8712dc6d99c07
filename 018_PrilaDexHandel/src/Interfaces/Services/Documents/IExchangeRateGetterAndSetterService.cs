namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    /// <summary>
    /// Keeps currency and exchange rate changes in sync.
    /// </summary>
    public interface IExchangeRateGetterAndSetterService
    {
        /// <summary>
        /// path is the field that changed.
        /// </summary>
        bool IsCurrencyChanged(TradeBaseDocument doc, string path);

        /// <summary>
        /// Checks the rate.
        /// </summary>
        bool IsExchangeRateChanged(TradeBaseDocument doc, string path);

        /// <summary>
        /// Checks either of the two.
        /// </summary>
        bool IsCurrencyOrExchangeRateChanged(TradeBaseDocument doc, string path);

        /// <summary>
        /// Handles the change for path.
        /// </summary>
        void ValueChanged(TradeBaseDocument doc, string path);

        /// <summary>
        /// A rate of zero or less is rolled back to previousExchangeRate.
        /// </summary>
        void RevertNonPositiveExchangeRate(TradeBaseDocument doc, bool exchangeRateChanged, bool exchangeRatePitChanged, decimal? previousExchangeRate);

        /// <summary>
        /// Wykorzystywana tylko w zlecliwach obcych (ForeignOrder). Po zmianie wartości VAT-u w pozyjach należy zaktualizować ją w kontrolku kursu
        /// </summary>
        /// <param name="doc">Aktualny dokument</param>
        /// <param name="fieldPath">Ścieżka XPath do kontrolki kursu</param>
        void UpdateVatValueWithExchangeRate(TradeBaseDocument doc, string fieldPath);

        /// <summary>
        /// Dokonuje przeliczenia wartości dokumentu w momencie przyjęcia zmiany kursu
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="fieldPath">Ścieżka do pola, którego należy dokonać przeliczenia.</param>
        void ReacalculateDocumentWithExchangeRate(SaleBaseDocument doc, string fieldPath, object oldValue);

        /// <summary>
        /// Revert exchange rate value.
        /// Used when user declines to keep the exchange rate.
        /// </summary>
        /// <param name="doc">doc for currency (and exchange rate values)</param>
        void RevertExchangeRate(TradeBaseDocument doc, bool exchangeRateChanged, bool exchangeRatePitChanged, decimal? previousExchangeRate, bool setDefaultValue = false);

        /// <summary>
        /// Recalculates the advance invoice settlements after a rate change.
        /// </summary>
        void ReCalculateSettlementOfAdvanceInvoices(SaleDocument doc);
    }
}
