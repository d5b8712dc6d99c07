/*
 * Describes one corrected position: quantity, unit, price, value and correction type, keyed by Id
 * and the position it corrects. The before/after marker must be given at construction but stays
 * settable afterwards.
 */
using PrilaDex.Manufacturing.Integration.Model.Enums;

namespace PrilaDex.Manufacturing.Integration.Model
{
    public class IntegrationPositionCorrectionInfo
    {
        public IntegrationPositionCorrectionInfo(IsAfterCorrection isAfterCorrection)
        {
            IsAfterCorrection = isAfterCorrection;
        }

        public int Id { get; set; }
        public int CorrectionToLp { get; set; }
        public CorrectionType CorrectionType { get; set; }
        public decimal Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal Price { get; set; }
        public decimal Value { get; set; }

        public IsAfterCorrection IsAfterCorrection { get; set; }
    }
}
