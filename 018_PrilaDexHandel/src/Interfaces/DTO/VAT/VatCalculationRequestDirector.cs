/*
 * Turns TradeBasePositionLight sequences into a VatCalculationRequest. Construct first maps each
 * regular position through the position builder's Build and each corrected position through its
 * BuildCorrectedPosition. It then hands both lists and all flags to the request builder. The
 * director creates one builder of each kind in its constructor and reuses them on every call.
 * Every value those Build methods read is set again for each item, and every request field is set
 * on each call, so no value carries over between items or calls.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public class VatCalculationRequestDirector
    {
        private VatCalculationRequestBuilder _requestBuilder;
        private VatCalculationRequestPositionBuilder _positionBuilder;

        public VatCalculationRequestDirector()
        {
            _requestBuilder = new VatCalculationRequestBuilder();
            _positionBuilder = new VatCalculationRequestPositionBuilder();
        }

        /// <summary>
        /// Each input sequence is enumerated once; a null sequence throws when its foreach starts,
        /// and an empty one yields an empty list. The last three parameters default to false, 0 and
        /// false.
        /// </summary>
        public VatCalculationRequest Construct(bool isGross, decimal currencyRate, bool calculationMethod,
                                               IEnumerable<TradeBasePositionLight> positions2calculate, 
                                               bool correction, bool correctionAsDifference,
                                               IEnumerable<TradeBasePositionLight> correctedPositions2calculate,
                                               bool isCurrencyRateCorrected = false, decimal currencyRateCorrected = 0, bool separatelyRecalculatePlnAndCurrency = false)
        {
            #region Positions

            var positions = new List<VatCalculationRequestPosition>();

            foreach (var item in positions2calculate)
            {
                // Any nonzero Compensation counts as compensation, whatever its sign.
                var isCompensation = item.Compensation != 0;

                //wartość pozycji w zależności od tego czy dokument wyświetlany jest w brutto czy netto
                decimal fix = isCompensation ? -1 : 1;
                // Example: a compensation item with Value 100 and ValueGross 123 on a gross
                // document gives Value -123, ValueNet -100 and ValueGross -123, and ValueVatPLN is
                // negated as well. On a net document Value would be -100.
                decimal position = isGross ? fix * item.ValueGross : fix * item.Value;

                // The builder instance is shared across iterations, but Build creates a new object
                // each time, so the added positions hold no shared state.
                positions.Add(_positionBuilder.
                              WithValue(position).
                              WithValueNet(fix * item.Value).
                              WithValueGross(fix * item.ValueGross).
                              WithValueVatPLN(fix * item.ValueVatPLN).
                              WithNodeId(item.NodeId).
                              WithParentId(item.ParentId).
                              WithVatRateId(item.VatRateId).
                              WithIsVatModifiedManually(item.IsVatModifiedManually).
                              WithIsNewCorrectPosition(item.IsNewCorrectPosition).
                              WithIsElementOfSet(item.IsElementOfSet).
                              Build());
            }

            #endregion

            #region CorrectedPositions

            var correctedPositions = new List<VatCalculationRequestCorrectedPosition>();

            // Corrected positions get no compensation sign flip and no ParentId or IsElementOfSet.
            // ValueNetPLN is taken from item.ValuePLN, and Value still follows isGross.
            foreach (var item in correctedPositions2calculate)
            {

                correctedPositions.Add(_positionBuilder.
                                       WithValue(isGross ? item.ValueGross : item.Value).
                                       WithValueNet(item.Value).
                                       WithValueNetPLN(item.ValuePLN).
                                       WithValueVatPLN(item.ValueVatPLN).
                                       WithValueGross(item.ValueGross).
                                       WithNodeId(item.NodeId).
                                       WithVatRateId(item.VatRateId).
                                       WithIsVatModifiedManually(item.IsVatModifiedManually).
                                       WithIsNewCorrectPosition(item.IsNewCorrectPosition).
                                       BuildCorrectedPosition());
            }

            #endregion

            // All ten request builder values are set here, so results from an earlier Construct
            // call cannot carry into this request.
            _requestBuilder.WithGross(isGross).
                            WithCurrencyRate(currencyRate).
                            WithSumOfPositionCalculationMethod(calculationMethod).
                            WithCorrection(correction).
                            WithCorrectionAsDifference(correctionAsDifference).
                            WithPositions(positions).
                            WithCorrectedPositions(correctedPositions).
                            WithIsCurrencyRateCorrected(isCurrencyRateCorrected).
                            WithCurrencyRateCorrected(currencyRateCorrected).
                            WithSeparatelyRecalculatePlnAndCurrency(separatelyRecalculatePlnAndCurrency);

            // The returned request holds the two lists created in this call, not copies of them.
            return _requestBuilder.Build();
        }
    }
}
