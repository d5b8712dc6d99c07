// The unit conversion of SalePositionCalculationService that 001's PositionProductIdService asks it for
// (ISalePositionCalculationService.GetConversionFactorUoM): the class's quantity calculation gives it.
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class SalePositionCalculationService
    {
        public decimal GetConversionFactorUoM(int productId, string unitOfMeasurement, string evidenceUnitOfMeasurement, decimal conversionFactorUoM = 0)
        {
            return quantityCalculationService.GetConversionFactorUoM(productId, unitOfMeasurement, evidenceUnitOfMeasurement, conversionFactorUoM);
        }
    }
}
