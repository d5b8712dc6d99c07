/*
 * Inventory-document entry point for the shared position update. Each overload hands the position,
 * document and products to the base UpdatePosition and casts the returned position back to its
 * inventory type.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class InventoryPositionUpdateService : BasePositionUpdateService, IInventoryPositionUpdateService
    {
        public InventoryPositionUpdateService(IQuantityCalculationService quantityCalculationService) 
            : base(quantityCalculationService)
        {
        }

        public InventoryPosition UpdateInventoryPosition(InventoryPosition position, InventoryDocument document, Product product, 
            Product parentProduct = null)
        {
            // The cast holds because the base method returns the same instance it was given, now
            // updated in place.
            position = (InventoryPosition)UpdatePosition(position, document, product, parentProduct);
            
            return position;
        }

        public InventoryPositionLight UpdateInventoryPosition(InventoryPositionLight position, InventoryDocument document, Product product,
            Product parentProduct = null)
        {
            position = (InventoryPositionLight)UpdatePosition(position, document, product, parentProduct);

            return position;
        }
    }
}
