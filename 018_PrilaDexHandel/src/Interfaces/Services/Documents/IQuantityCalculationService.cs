/*
 * Contract for quantity work on sale and base positions. It covers deciding whether a field change
 * needs a quantity recalculation, adjusting a value by quantity, and recalculating quantities. It
 * also computes a decimal from a price and a value, and returns unit-of-measure conversion
 * factors.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IQuantityCalculationService
    {
        /// <summary>
        /// changedFieldPath names the field that was edited, and the answer says whether that edit
        /// calls for a quantity calculation.
        /// </summary>
        bool ShouldCalculateQuantity(SaleBaseDocument doc, SaleBasePosition position, string changedFieldPath);
        void AdjustValueByQuantity(SaleBaseDocument doc, SaleBasePosition position);
        void RecalculateQuantity(SaleBaseDocument doc, SaleBasePosition position);

        decimal Calculate(decimal price, decimal value);
        decimal Calculate(SaleBaseDocument doc, SaleBasePosition position);

        /// <summary>
        /// This overload works on light positions and takes a product-set position together with
        /// one of its element positions.
        /// </summary>
        void RecalculateQuantity(BasePositionLight positionProductSet, BasePositionLight positionElement);
        void RecalculateEvidenceQuantity(BasePosition position);

        void RecalculateQuantity(BasePosition position);

        /// <summary>
        /// Uzyskaj współczynnik przeliczenia jednostki miary na podstawie OMarkiTow
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="unitOfMeasurement"></param>
        /// <param name="evidenceUnitOfMeasurement"></param>        
        /// <returns></returns>
        decimal GetConversionFactorUoM(int productId, string unitOfMeasurement, string evidenceUnitOfMeasurement, decimal conversionFactorUoM = 0);
        /// <summary>
        /// The shorter overloads look up the factor by product id or by product shortcut string,
        /// given only the unit of measurement.
        /// </summary>
        decimal GetConversionFactorUoM(int productId, string unitOfMeasurement);
        decimal GetConversionFactorUoM(string productShortcut, string unitOfMeasurement);
        decimal CalculateSetElementQuantity(SetElementQuantityRequest setElementQuantityRequest);
    }
}
