/*
 * Copies product master data onto a document position (name, units, conversion factor, price
 * rounding, reservation type and set-edit lock) and then derives the quantity from the evidence
 * quantity. The two overloads run the same steps. One works on the full position DTO, whose fields
 * hold values in .Value, and the other on the light variant with plain properties. Subclasses call
 * these protected methods and cast the returned position back to their own type.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class BasePositionUpdateService
    {
        protected readonly IQuantityCalculationService quantityCalculationService;

        public BasePositionUpdateService(IQuantityCalculationService quantityCalculationService)
        {
            this.quantityCalculationService = quantityCalculationService;
        }

        /// <summary>
        /// Overwrites the position in place and returns the same instance, so callers can cast the
        /// result back to the type they passed in. The parent product is read only for positions
        /// that are elements of a set.
        /// </summary>
        protected Handel.Interfaces.Metadata.DTO.BasePosition UpdatePosition(Handel.Interfaces.Metadata.DTO.BasePosition position, Handel.Interfaces.Metadata.DTO.BaseDocument document, Product product, Product parentProduct = null)
        {
            position.Description.Value = product.Name;
            position.UnitOfMeasurement.Value = product.UnitOfMeassureDef;

            position.ConversionFactorUoM.Value = (decimal)product.ConversionFactorUoMDef;
            // A zero default factor on the product sends the lookup to the service. The service
            // gets the product id, the default unit and the position's evidence unit as it stands
            // before that unit is replaced below.
            if (position.ConversionFactorUoM.Value == 0)
            {
                position.ConversionFactorUoM.Value = quantityCalculationService.GetConversionFactorUoM(product.Id, 
                    position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value);
            }

            position.EvidenceUnitOfMeasurement.Value = product.UnitOfMeassure;
            // Quantity in the default unit is evidence quantity divided by the factor: evidence 12
            // with factor 6 gives 2.
            position.Quantity.Value = position.EvidenceQuantity.Value / position.ConversionFactorUoM.Value;
            position.PriceRounding.Value = product.Rounding;

            // Only products that allow reservation take the document's reservation type; every
            // other product gets 0.
            if (product.CanHasReservation)
            {
                position.ReservationType.Value = document.ReservationType.Value;
            }
            else
            {
                position.ReservationType.Value = 0;
            }

            // A set header takes the lock from its own product and a set element takes it from its
            // parent. If neither case applies, or no parent is given, the existing value is kept.
            if (position.IsSet.Value)
                position.NoEditOfSet.Value = product.NoEditOfSet;
            else if (position.IsElementOfSet.Value && parentProduct != null)
                position.NoEditOfSet.Value = parentProduct.NoEditOfSet;

            return position;
        }

        /// <summary>
        /// Same steps as the overload above, applied to the light position's plain properties
        /// instead of wrapped values.
        /// </summary>
        protected Handel.Interfaces.Metadata.DTO.BasePositionLight UpdatePosition(Handel.Interfaces.Metadata.DTO.BasePositionLight position, Handel.Interfaces.Metadata.DTO.BaseDocument document, Product product, Product parentProduct = null)
        {
            position.Description = product.Name;
            position.UnitOfMeasurement = product.UnitOfMeassureDef;

            position.ConversionFactorUoM = (decimal)product.ConversionFactorUoMDef;
            if (position.ConversionFactorUoM == 0)
            {
                position.ConversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(product.Id,
                    position.UnitOfMeasurement, position.EvidenceUnitOfMeasurement);
            }

            position.EvidenceUnitOfMeasurement = product.UnitOfMeassure;
            position.Quantity = position.EvidenceQuantity / position.ConversionFactorUoM;
            position.PriceRounding = product.Rounding;

            if (product.CanHasReservation)
            {
                position.ReservationType = document.ReservationType.Value;
            }
            else
            {
                position.ReservationType = 0;
            }

            if (position.IsSet)
                position.NoEditOfSet = product.NoEditOfSet;
            else if (position.IsElementOfSet && parentProduct != null)
                position.NoEditOfSet = parentProduct.NoEditOfSet;

            return position;
        }
    }
}
