/*
 * Adapts the shared sale position update of the base class to offer positions. Both overloads run
 * UpdateSaleBasePosition with the position, the offer document, the product and an optional parent
 * product, cast the result back to the offer type and then write the document's id onto it. One
 * overload handles the full OfferPosition, the other the OfferPositionLight. The cast throws
 * InvalidCastException if the base update returns an object of another type.
 */
using PrilaDex.Handel.Interfaces.Services.Reservations;
using PrilaDex.Common.Interfaces.EventAggregation;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Aktualizator pozycji oferty
    /// </summary>
    public class OfferPositionUpdateService : SaleBasePositionUpdateService, IOfferPositionUpdateService
    {
        /// <summary>
        /// Holds no state of its own: all eight services go straight to the base class, which does
        /// the calculation.
        /// </summary>
        public OfferPositionUpdateService(
            IVatRatesRepository vatRatesRepository,
            IDocumentTypeRepository documentTypeRepository,
            IPositionVatUeService positionVatUeService,
            IPositionServiceExportService positionServiceExportService,
            ISalePositionCalculationService salePositionCalculationService,
            IVatCalculationService vatCalculationService,
            ITaxCategoryService taxCategoryService,
            IQuantityCalculationService quantityCalculationService) : base(vatRatesRepository,
            documentTypeRepository, positionVatUeService, positionServiceExportService,
            salePositionCalculationService, vatCalculationService, taxCategoryService,
            quantityCalculationService)
        {
        }

        public OfferPosition UpdateOfferPosition(OfferPosition position, OfferDocument document, Product product, Product parentProduct = null)
        {
            var updatedPosition = (OfferPosition)UpdateSaleBasePosition(position, document, product, parentProduct);
            // The id is set after the shared update, so the returned position points at this offer
            // document whatever id it carried in; the full position keeps the id in a wrapper,
            // hence .Value, while the light one holds it directly.
            updatedPosition.DocumentId.Value = document.Id.Value;
            return updatedPosition;
        }

        public OfferPositionLight UpdateOfferPosition(OfferPositionLight position, OfferDocument document, Product product, Product parentProduct = null)
        {
            var updatedPosition = (OfferPositionLight)UpdateSaleBasePosition(position, document, product, parentProduct);
            updatedPosition.DocumentId = document.Id.Value;
            return updatedPosition;
        }
    }
}
