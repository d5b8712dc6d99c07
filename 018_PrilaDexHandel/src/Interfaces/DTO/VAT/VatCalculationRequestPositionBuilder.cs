/*
 * Fluent builder used for both plain and corrected VAT request positions. Each With method sets
 * one private field and returns this. Build makes a VatCalculationRequestPosition and
 * BuildCorrectedPosition a VatCalculationRequestCorrectedPosition, both from the same fields.
 * Values persist between builds, so a caller building several positions must set every field it
 * needs each time or it inherits the previous value. Build does not read ValueNetPLN, and
 * BuildCorrectedPosition leaves ParentId and IsElementOfSet at their defaults.
 */
namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public class VatCalculationRequestPositionBuilder
    {
        private int _nodeId;
        private int _parentId;
        private decimal _value;
        private decimal _valueNet;
        private decimal _valueVat;
        private decimal _valueNetPLN;
        private decimal _valueVatPLN;
        private decimal _valueGross;
        private int _vatRateId;
        private bool _isNewCorrectPosition;
        private bool _isElementOfSet;
        private bool _isVatModifiedManually;

        public VatCalculationRequestPositionBuilder WithNodeId(int nodeId)
        {
            _nodeId = nodeId;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithParentId(int parentId)
        {
            _parentId = parentId;
            return this;
        }

        /// <summary>
        /// The value shown on the document; VatCalculationRequestDirector passes the gross or the
        /// net amount here depending on the document mode.
        /// </summary>
        public VatCalculationRequestPositionBuilder WithValue(decimal value)
        {
            _value = value;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithValueNet(decimal valueNet)
        {
            _valueNet = valueNet;
            return this;
        }

        /// <summary>
        /// Read only by BuildCorrectedPosition; Build ignores it.
        /// </summary>
        public VatCalculationRequestPositionBuilder WithValueNetPLN(decimal value)
        {
            _valueNetPLN = value;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithValueVatPLN(decimal value)
        {
            _valueVatPLN = value;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithValueGross(decimal valueGross)
        {
            _valueGross = valueGross;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithVatRateId(int vatRateId)
        {
            _vatRateId = vatRateId;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithIsNewCorrectPosition(bool isNewCorrectPosition)
        {
            _isNewCorrectPosition = isNewCorrectPosition;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithIsElementOfSet(bool isElementOfSet)
        {
            _isElementOfSet = isElementOfSet;
            return this;
        }

        public VatCalculationRequestPositionBuilder WithIsVatModifiedManually(bool isVatModifiedManually)
        {
            _isVatModifiedManually = isVatModifiedManually;
            return this;
        }

        /// <summary>
        /// Returns a new object on each call. Its fields are copied by value, so later With calls
        /// do not change positions that were already built.
        /// </summary>
        public VatCalculationRequestPosition Build()
        {
            return new VatCalculationRequestPosition
            {
                NodeId = _nodeId,
                ParentId = _parentId,
                Value = _value,
                ValueNet = _valueNet,
                ValueGross = _valueGross,
                ValueVatPLN = _valueVatPLN,
                IsVatModifiedManually = _isVatModifiedManually,
                VatRateId = _vatRateId,
                IsNewCorrectPosition = _isNewCorrectPosition,
                IsElementOfSet = _isElementOfSet
            };
        }

        /// <summary>
        /// Copies NodeId, the value fields including ValueNetPLN, VatRateId and
        /// IsNewCorrectPosition. ParentId and IsElementOfSet are left at 0 and false whatever the
        /// builder holds.
        /// </summary>
        public VatCalculationRequestCorrectedPosition BuildCorrectedPosition()
        {
            return new VatCalculationRequestCorrectedPosition
            {
                NodeId = _nodeId,
                Value = _value,
                ValueNet = _valueNet,
                ValueNetPLN = _valueNetPLN,
                ValueVatPLN = _valueVatPLN,
                ValueGross = _valueGross,
                VatRateId = _vatRateId,
                IsNewCorrectPosition = _isNewCorrectPosition
            };
        }
    }
}
