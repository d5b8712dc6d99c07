/*
 * Fluent builder for VatCalculationRequest. Each With method stores one value in a private field
 * and returns the same instance, so the calls chain. Build then copies every field into a new
 * request. Fields keep their last value between builds: a reused builder carries earlier settings
 * into the next request unless each one is set again. Fields never set stay at their defaults,
 * which are false, 0 and null lists.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public class VatCalculationRequestBuilder
    {
        private bool _isGross;
        private bool _sumOfPositionCalculationMethod; //czy kwoty rozliczane na dokumencie na podstawie sumy kwot z pozycji, czy sumy kwot z rejestrów VAT
        private decimal _currencyRate;
        private bool _correction;
        private bool _correctionAsDifference;
        private bool _isCurrencyRateCorrected;
        private decimal _currencyRateCorrected;
        private bool _separatelyRecalculatePlnAndCurrency;
        /// <summary>
        /// No access modifier, so private like the fields above. It stays null unless WithPositions
        /// is called, and Build passes that null on to the request.
        /// </summary>
        List<VatCalculationRequestPosition> _positions;
        List<VatCalculationRequestCorrectedPosition> _correctedPositions;

        public VatCalculationRequestBuilder WithGross(bool isGross)
        {
            _isGross = isGross;
            return this;
        }

        public VatCalculationRequestBuilder WithSumOfPositionCalculationMethod(bool sumOfPositionCalculationMethod)
        {
            _sumOfPositionCalculationMethod = sumOfPositionCalculationMethod;
            return this;
        }

        public VatCalculationRequestBuilder WithCurrencyRate(decimal currencyRate)
        {
            _currencyRate = currencyRate;
            return this;
        }

        public VatCalculationRequestBuilder WithCorrection(bool correction)
        {
            _correction = correction;
            return this;
        }

        public VatCalculationRequestBuilder WithCorrectionAsDifference(bool correctionAsDifference)
        {
            _correctionAsDifference = correctionAsDifference;
            return this;
        }

        /// <summary>
        /// Stores the caller's list reference, not a copy, so later changes to that list show up in
        /// the built request.
        /// </summary>
        public VatCalculationRequestBuilder WithPositions(List<VatCalculationRequestPosition> positions)
        {
            _positions = positions;
            return this;
        }

        /// <summary>
        /// Same reference semantics as WithPositions; without this call the request's
        /// CorrectedPositions is null.
        /// </summary>
        public VatCalculationRequestBuilder WithCorrectedPositions(List<VatCalculationRequestCorrectedPosition> correctedPositions)
        {
            _correctedPositions = correctedPositions;
            return this;
        }

        public VatCalculationRequestBuilder WithIsCurrencyRateCorrected(bool isCurrencyRateCorrected)
        {
            _isCurrencyRateCorrected = isCurrencyRateCorrected;
            return this;
        }

        public VatCalculationRequestBuilder WithCurrencyRateCorrected(decimal currencyRateCorrected)
        {
            _currencyRateCorrected = currencyRateCorrected;
            return this;
        }

        public VatCalculationRequestBuilder WithSeparatelyRecalculatePlnAndCurrency(bool separatelyRecalculatePlnAndCurrency)
        {
            _separatelyRecalculatePlnAndCurrency = separatelyRecalculatePlnAndCurrency;
            return this;
        }

        /// <summary>
        /// Each call returns a new request object, but the position lists inside it are the stored
        /// references. Two requests built one after the other without new With calls therefore
        /// share the same lists.
        /// </summary>
        public VatCalculationRequest Build()
        {
            // The request's SumOfPositionsCalculationMethod is a bool?, but it is filled from a
            // plain bool field. A built request therefore never has it null; when the method was
            // not called, the value is false.
            return new VatCalculationRequest
            {
                IsGross = _isGross,
                CurrencyRate = _currencyRate,
                SumOfPositionsCalculationMethod = _sumOfPositionCalculationMethod,
                Correction = _correction,
                CorrectionAsDifference = _correctionAsDifference,
                Positions = _positions,
                CorrectedPositions = _correctedPositions,
                IsCurrencyRateCorrected = _isCurrencyRateCorrected,
                CurrencyRateCorrected = _currencyRateCorrected,
                SeparatelyRecalculatePlnAndCurrency = _separatelyRecalculatePlnAndCurrency
            };
        }
    }
}
