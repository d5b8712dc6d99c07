// Part of 001's trade application layer that no part of the first commit holds; written from its interface's
// comments and the program's own VAT of a rate (SalePositionCalculationService's advance settlements, its
// net/gross conversions: a rate's Value is its factor, -1 none).
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO.VAT;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// VAT by rate over the values pushed one position at a time (net, or gross when isGross): by the aggregate
    /// method the VAT of a rate is taken from the sum of its values, by the sum-of-positions method from each
    /// value, rounded to 2 places and summed. The PLN amounts take the same method over each value times the
    /// currency rate (none: 1), rounded. One result position for each rate, in the order the rates came.
    /// </summary>
    public class VatRatesSequentialCalculator : IVatRatesSequentialCalculator
    {
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly List<(int VatRateId, decimal Value)> values = new List<(int VatRateId, decimal Value)>();

        public VatRatesSequentialCalculator(IVatRatesRepository vatRatesRepository)
        {
            this.vatRatesRepository = vatRatesRepository;
        }

        public void PushVatRate(int vatRateId, decimal priceValue) => values.Add((vatRateId, priceValue));

        public void Clear() => values.Clear();

        public VatCalculationResult GetVatByAggregateMethod(decimal? currencyRate, bool isGross)
            => Calculate(currencyRate ?? 1, isGross, parts => new[] { parts.Sum() });

        public VatCalculationResult GetVatByPostionSumMethod(decimal? currencyRate, bool isGross)
            => Calculate(currencyRate ?? 1, isGross, parts => parts);

        private VatCalculationResult Calculate(decimal currencyRate, bool isGross, Func<IEnumerable<decimal>, IEnumerable<decimal>> method)
        {
            var factors = vatRatesRepository.GetAll(values.Select(v => v.VatRateId).Distinct().ToArray())
                .GroupBy(r => r.Id).ToDictionary(g => g.Key, g => g.First().Value == -1 ? 0m : (decimal)g.First().Value);
            var positions = values.GroupBy(v => v.VatRateId).Select(rate =>
            {
                decimal factor = factors[rate.Key];
                Func<IEnumerable<decimal>, (decimal Net, decimal Vat, decimal Gross)> split = parts =>
                {
                    decimal value = parts.Sum(), vat = method(parts).Sum(p => Round(isGross ? p * factor / (1 + factor) : p * factor));
                    return isGross ? (value - vat, vat, value) : (value, vat, value + vat);
                };
                var own = split(rate.Select(v => v.Value).ToList());
                var pln = split(rate.Select(v => Round(v.Value * currencyRate)).ToList());
                return new VatCalculationResultPosition
                {
                    VatRateId = rate.Key,
                    ValueNet = own.Net, ValueVat = own.Vat, ValueGross = own.Gross,
                    ValueNetPL = pln.Net, ValueVatPL = pln.Vat, ValueGrossPL = pln.Gross
                };
            }).ToList();
            return new VatCalculationResult
            {
                Positions = positions,
                ValueNet = positions.Sum(p => p.ValueNet),
                VatValue = positions.Sum(p => p.ValueVat),
                ValueGross = positions.Sum(p => p.ValueGross)
            };
        }

        private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
    }
}
