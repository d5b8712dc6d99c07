// The call form of VatCalculationRequestDirector.Construct that 001's sale validator uses (its newer parameter
// names), handed on to the director's Construct.
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public static class VatCalculationRequestDirectorExtensions
    {
        /// <summary>
        /// recalculatePositionValueVat and allocationSimple are the director's correction and
        /// correctionAsDifference, originalPositions its corrected positions, correcting and
        /// currencyValueDifference its corrected currency rate flag and value.
        /// </summary>
        public static VatCalculationRequest Construct(this VatCalculationRequestDirector director, bool isGross, decimal currencyRate, bool calculationMethod,
            IEnumerable<TradeBasePositionLight> positions2calculate, bool recalculatePositionValueVat, bool allocationSimple,
            IEnumerable<TradeBasePositionLight> originalPositions, decimal currencyValueDifference, bool correcting)
        {
            return director.Construct(isGross, currencyRate, calculationMethod, positions2calculate, recalculatePositionValueVat, allocationSimple,
                originalPositions, correcting, currencyValueDifference);
        }
    }
}
