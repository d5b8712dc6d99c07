/*
 * Collects VAT rate ids with price values one at a time, then computes VAT either by aggregate or
 * by summing positions, for an optional currency rate and gross or net prices.
 */
using PrilaDex.Handel.Interfaces.DTO.VAT;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IVatRatesSequentialCalculator
    {
        void PushVatRate(Int32 vatRateId, Decimal priceValue);

        void Clear();

        VatCalculationResult GetVatByAggregateMethod(Decimal? currencyRate, Boolean isGross);

        VatCalculationResult GetVatByPostionSumMethod(Decimal? currencyRate, Boolean isGross);
    }
}
