/*
 * Routes a document position to the update service that matches both its position type and its
 * document type, for offer, sale-base, inventory and purchase documents. The class only
 * dispatches: each of the four injected services does the real update from the product card and
 * the optional parent product. Two overloads do the same routing, one for full positions and one
 * for light positions, and each returns whatever the chosen service returns. A position whose type
 * and document type do not form one of the four pairs is handed back unchanged.
 */
using PrilaDex.Common.Interfaces.Presentation.Tiles;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Implementacja usługi aktualizującej pozycję dokumentu - wspólna dla kilku typów dokumentów
    /// </summary>
    public class PositionUpdaterService : IPositionUpdaterService
    {
        #region DI

        /// <summary>
        /// One update service per document family. Both UpdatePosition overloads call these, so
        /// each service must offer a method for the full position type and one for the light
        /// position type.
        /// </summary>
        private readonly ISaleBasePositionUpdateService saleBasePositionUpdateService;
        private readonly IInventoryPositionUpdateService inventoryPositionUpdateService;
        private readonly IPurchasePositionUpdateService purchasePositionUpdateService;
        private readonly IOfferPositionUpdateService _offerPositionUpdateService;

        public PositionUpdaterService(
            ISaleBasePositionUpdateService salePositionUpdateService,
            IInventoryPositionUpdateService inventoryPositionUpdateService,
            IPurchasePositionUpdateService purchasePositionUpdateService,
            IOfferPositionUpdateService offerPositionUpdateService
        )
        {
            this.saleBasePositionUpdateService = salePositionUpdateService;
            this.inventoryPositionUpdateService = inventoryPositionUpdateService;
            this.purchasePositionUpdateService = purchasePositionUpdateService;
            this._offerPositionUpdateService = offerPositionUpdateService;
        }

        #endregion DI

        #region DOKUMENT

        /// <summary>
        /// Tests the pairs in a fixed order (offer, sale-base, inventory, purchase), and the first
        /// pair that matches wins. A pair that fits more than one pattern therefore goes to the
        /// earlier service, so reordering these checks changes which service runs. Position and
        /// document must both match: an offer position inside a purchase document matches no pair.
        /// </summary>
        public BasePosition UpdatePosition(BasePosition position, BaseDocument document, Product product, Product parentProduct = null)
        {
            if (position is OfferPosition offerPosition && document is OfferDocument offerDocument)
            {
                return _offerPositionUpdateService.UpdateOfferPosition(offerPosition, offerDocument, product, parentProduct);
            }
            if (position is SaleBasePosition salePosition && document is SaleBaseDocument saleDocument)
            {
                return saleBasePositionUpdateService.UpdateSaleBasePosition(salePosition, saleDocument, product, parentProduct);
            }
            if (position is InventoryPosition inventoryPosition && document is InventoryDocument inventoryDocument)
            {
                return inventoryPositionUpdateService.UpdateInventoryPosition(inventoryPosition, inventoryDocument, product, parentProduct);
            }
            if (position is PurchasePosition purchasePosition && document is PurchaseDocument purchaseDocument)
            {
                return purchasePositionUpdateService.UpdatePurchasePosition(purchasePosition, purchaseDocument, product, parentProduct);
            }
            // Reached for any unsupported or mismatched pair, or when position or document is
            // null, since a type pattern never matches null. The input is returned as it came in,
            // so a null position comes back as null.
            return position;
        }

        /// <summary>
        /// Aktualizuje pozycje dokumentu na podstawie towaru i dokumentu
        /// </summary>
        /// <param name="position">Pozycja dokumentu do aktualizacji</param>
        /// <param name="document">Dokument zawierający pozycję</param>
        /// <param name="product">Towar z kartoteki</param>
        /// <param name="parentProduct">Opcjonalny towar nadrzędny</param>
        /// <returns>Zaktualizowana pozycja dokumentu</returns>
        public BasePositionLight UpdatePosition(BasePositionLight position, BaseDocument document, Product product, Product parentProduct = null)
        {
            // Light-position version of the method above, with the same order of checks and the
            // same first-match rule. It calls the light overloads of the same four services.
            if (position is OfferPositionLight offerPosition && document is OfferDocument offerDocument)
            {
                return _offerPositionUpdateService.UpdateOfferPosition(offerPosition, offerDocument, product, parentProduct);
            }
            if (position is SaleBasePositionLight salePosition && document is SaleBaseDocument saleDocument)
            {
                return saleBasePositionUpdateService.UpdateSaleBasePosition(salePosition, saleDocument, product, parentProduct);
            }
            if (position is InventoryPositionLight inventoryPosition && document is InventoryDocument inventoryDocument)
            {
                return inventoryPositionUpdateService.UpdateInventoryPosition(inventoryPosition, inventoryDocument, product, parentProduct);
            }
            if (position is PurchasePositionLight purchasePosition && document is PurchaseDocument purchaseDocument)
            {
                return purchasePositionUpdateService.UpdatePurchasePosition(purchasePosition, purchaseDocument, product, parentProduct);
            }
            // Same fallback as the full-position overload: an unmatched or null position is
            // returned untouched.
            return position;
        }

        #endregion DOKUMENT
    }
}
