// Part of 001's trade application layer that no part of the first commit holds. Only EArchiveInvoiceV1Service
// takes it, and no code calls its members: their calculation is not written here.
using System;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.DTO.VAT;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>VAT by rate over values pushed one position at a time; no code of the program asks for it.</summary>
    public class VatRatesSequentialCalculator : IVatRatesSequentialCalculator
    {
        public void PushVatRate(int vatRateId, decimal priceValue) => throw NotWritten();

        public void Clear() => throw NotWritten();

        public VatCalculationResult GetVatByAggregateMethod(decimal? currencyRate, bool isGross) => throw NotWritten();

        public VatCalculationResult GetVatByPostionSumMethod(decimal? currencyRate, bool isGross) => throw NotWritten();

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("Sekwencyjne wyliczanie VAT według stawek nie jest tu napisane: żadna część programu go nie wywołuje.");
    }
}
