/*
 * Decides whether an inventory position's requested quantity fits the stock available in one
 * inventory and, if it does, spreads that quantity over the release deliveries stored in the
 * position's ReleasesDelivery XML. TryCalculatePositionRelease works out the ceiling from stock,
 * reservations and quantities this position has already released. It then passes the change either
 * to IncrementQuantityOnReleases, which takes stock in FIFO or LIFO order through SortStock, or to
 * DecrementQuantityOnReleases, which reduces releases in the opposite order. When the distribution
 * fails, the XML is put back as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class InventoryPositionsReleasesService : IInventoryPositionsReleasesService
    {
        private readonly IProductRepository productRepository;
        private readonly IInventoryStateElementRepository inventoryStateElementRepository;
        private readonly IInventoryPositionsRepository inventoryPositionsRepository;

        public InventoryPositionsReleasesService(
            IInventoryStateElementRepository inventoryStateElementRepository,
            IProductRepository productRepository,
            IInventoryPositionsRepository inventoryPositionsRepository)
        {
            this.inventoryStateElementRepository = inventoryStateElementRepository;
            this.productRepository = productRepository;
            this.inventoryPositionsRepository = inventoryPositionsRepository;
        }

        /// <summary> Try to change quantity on releases. </summary>
        public bool TryCalculatePositionRelease(InventoryPosition inventoryPosition, int inventoryId, out decimal maxAllowedQuantity)
        {
            // On the early return for a zero quantity the out value stays 0, so callers only get a
            // real ceiling once the stock lookup has run.
            maxAllowedQuantity = default(decimal);
            // Kept so that a failed increment or decrement can restore the XML to its state before
            // this call.
            var xmlBackup = inventoryPosition.ReleasesDelivery.Xml;
            var releaseDeliveries = inventoryPosition.ReleasesDelivery.GetItems<ReleaseDelivery>();
            var desiredQuantity = inventoryPosition.Quantity.Value;
            if (desiredQuantity == decimal.Zero)
            {
                return true;
            }

            var releasedQuantityOnExistingReleases = releaseDeliveries.Sum(x => x.Quantity.Value);
            // If the request is below what is already released, it becomes the negative difference
            // (3 requested, 5 released gives −2), which later routes to the decrement. Otherwise
            // the full requested quantity is kept.
            desiredQuantity = desiredQuantity < releasedQuantityOnExistingReleases ? desiredQuantity - releasedQuantityOnExistingReleases : desiredQuantity;
            var releasedAmountReserved = Convert.ToDecimal(inventoryStateElementRepository.GetAmountReservationStateForProductAndInventory(inventoryPosition.ProductId.Value, inventoryId).Sum());

            var sortType = (ProductSaleMethod)productRepository.GetProduct(inventoryPosition.ProductId.Value).SaleMethod;
            var inventoryStateElements = inventoryStateElementRepository.GetInventoryStateElementForProductAndInventory(inventoryPosition.ProductId.Value, inventoryId);
            // Ceiling = stock for sale − reserved + quantities already released for this position
            // on each existing release's delivery, so the position's own releases are not counted
            // against it. Example: 10 for sale, 3 reserved, 4 already released here gives 11.
            maxAllowedQuantity = Convert.ToDecimal(inventoryStateElements.Sum(x => x.AmountToSale)) - releasedAmountReserved + releaseDeliveries.Sum(x => inventoryPositionsRepository.GetReleasedDeliveryQuantityForPosition(
              inventoryPosition.Id.Value, x.Delivery.Id.Value));

            // A negative (shrinking) value never exceeds a non-negative ceiling, so only increases
            // can be rejected here. maxAllowedQuantity stays set for the caller in this case.
            if (desiredQuantity > maxAllowedQuantity)
            {
                return false;
            }

            // An empty or whitespace XML is replaced by an empty root element before any release
            // is added.
            if (string.IsNullOrWhiteSpace(inventoryPosition.ReleasesDelivery.Xml))
            {
                inventoryPosition.ReleasesDelivery.Xml = @"<ReleasesDelivery />";
            }

            // For an increase only the part not yet released is requested: 8 wanted with 5
            // released asks for 3, and 8 with 8 asks for 0, which succeeds with no changes. For a
            // decrease the sign is flipped, so −2 removes 2.
            if (!(desiredQuantity > decimal.Zero
                    ? IncrementQuantityOnReleases(inventoryPosition, inventoryStateElements, releaseDeliveries, desiredQuantity - releasedQuantityOnExistingReleases, sortType)
                    : DecrementQuantityOnReleases(releaseDeliveries, -desiredQuantity, sortType)))
            {
                inventoryPosition.ReleasesDelivery.Xml = xmlBackup;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Orders stock for consumption. FIFO puts the oldest delivery date first and breaks ties
        /// by Number, then Id. LIFO reverses all three keys. Any other sale method throws. The
        /// positive-amount filter applies only when greaterThanZero is passed as true.
        /// </summary>
        private IOrderedEnumerable<InventoryStateElement> SortStock(IEnumerable<InventoryStateElement> stock, ProductSaleMethod productSaleMethod, bool greaterThanZero = false)
        {
            if (greaterThanZero)
            {
                stock = stock.Where(x => x.AmountToSale > 0);
            }

            switch (productSaleMethod)
            {
                case ProductSaleMethod.FIFO:
                    return stock
                        .OrderBy(x => x.DeliveryDate)
                        .ThenBy(x => x.Number)
                        .ThenBy(x => x.Id);
                case ProductSaleMethod.LIFO:
                    return stock
                        .OrderByDescending(x => x.DeliveryDate)
                        .ThenByDescending(x => x.Number)
                        .ThenByDescending(x => x.Id);
                default:
                    throw new ArgumentOutOfRangeException(nameof(productSaleMethod));
            }
        }

        /// <summary>
        /// Adds missingQuanity across stock lots in sale order. It tops up releases that already
        /// exist for a lot and creates new releases for lots that have none. It returns true only
        /// if the whole amount was placed. Example: 7 missing over lots with 4 and 5 free takes 4,
        /// then 3.
        /// </summary>
        private bool IncrementQuantityOnReleases(
            InventoryPosition inventoryPosition,
            IList<InventoryStateElement> inventoryStateElements,
            IList<ReleaseDelivery> releaseDeliveries,
            decimal missingQuanity,
            ProductSaleMethod productSaleMethod)
        {
            if (missingQuanity > decimal.Zero)
            {
                // Lots with nothing left for sale stay in the list when a release already points
                // at them, because that release's own share can still grow.
                var stock = inventoryStateElements.Where(x => x.AmountToSale > 0 || releaseDeliveries.Any(rd => rd.Delivery.Id.Value == x.Id)).ToList();
                stock = SortStock(stock, productSaleMethod).ToList();
                var i = 0;
                do
                {
                    var currentReleaseOnStock = stock[i];
                    var releaseForStock = releaseDeliveries?.FirstOrDefault(x => x.Delivery.Id.Value == currentReleaseOnStock.Id);
                    if (releaseForStock != null)
                    {
                        var stockAmountForIncrement = Convert.ToDecimal(currentReleaseOnStock.AmountToSale);
                        // Only releases with a positive Id get the quantity recorded for this
                        // position on that delivery added back. New releases, created with Id 0,
                        // do not.
                        if (releaseForStock.Id.Value > 0)
                        {
                            stockAmountForIncrement += inventoryPositionsRepository.GetReleasedDeliveryQuantityForPosition(inventoryPosition.Id.Value, currentReleaseOnStock.Id);
                        }

                        // Room left on this lot: for sale 2 + recorded 5 − release quantity 5 = 2
                        // more units.
                        stockAmountForIncrement -= releaseForStock.Quantity.Value;
                        if (stockAmountForIncrement > decimal.Zero)
                        {
                            decimal toSubtructFromMissingQuantity = (missingQuanity > stockAmountForIncrement ? stockAmountForIncrement : missingQuanity);
                            missingQuanity -= toSubtructFromMissingQuantity;
                            releaseForStock.Quantity.Value += toSubtructFromMissingQuantity;
                        }
                    }
                    else
                    {
                        var remainingQuantityOnStock = Convert.ToDecimal(currentReleaseOnStock.AmountToSale);
                        if (remainingQuantityOnStock > decimal.Zero)
                        {
                            decimal toSubtructFromMissingQuantity = (missingQuanity > remainingQuantityOnStock ? remainingQuantityOnStock : missingQuanity);
                            // The new release is inserted at the current stock index and filled
                            // from the lot's delivery data. Id 0 marks it as new, which is what
                            // the check above tests.
                            var releaseDeliveryCreated = inventoryPosition.ReleasesDelivery.AddNew<ReleaseDelivery>(i);
                            releaseDeliveryCreated.Id.Value = 0;
                            releaseDeliveryCreated.CanReserve.Value = true;
                            releaseDeliveryCreated.PositionId.Value = inventoryPosition.Id.Value;
                            releaseDeliveryCreated.Delivery.AvailableQuantity.Value = Convert.ToDecimal(currentReleaseOnStock.AmountToSale);
                            releaseDeliveryCreated.Delivery.Id.Value = currentReleaseOnStock.Id;
                            releaseDeliveryCreated.Delivery.Date.Value = currentReleaseOnStock.DeliveryDate;
                            releaseDeliveryCreated.Price.Value = Convert.ToDecimal(currentReleaseOnStock.Price);
                            releaseDeliveryCreated.Delivery.Price.Value = Convert.ToDecimal(currentReleaseOnStock.Price);
                            releaseDeliveryCreated.Delivery.InventoryId.Value = currentReleaseOnStock.InventoryId;
                            releaseDeliveryCreated.Delivery.CountryId.Value = currentReleaseOnStock.CountryOfOriginId;
                            releaseDeliveryCreated.Delivery.Name.Value = currentReleaseOnStock.InventoryDocumentNumber;
                            releaseDeliveryCreated.Quantity.Value = toSubtructFromMissingQuantity;
                            missingQuanity -= toSubtructFromMissingQuantity;
                        }
                    }

                    i += 1;
                }
                while (missingQuanity > decimal.Zero && i < stock.Count);
            }

            // Also true when the method is called with zero or less, since the loop is skipped.
            return missingQuanity == decimal.Zero;
        }

        /// <summary> Decrement quantity on releases. </summary>
        private bool DecrementQuantityOnReleases(IList<ReleaseDelivery> releaseDeliveries, decimal excessQuantity, ProductSaleMethod productSaleMethod)
        {
            // Releases are emptied in the reverse of the order in which stock is taken: FIFO
            // removes from the newest delivery, LIFO from the oldest. Reordering copies only the
            // list, so the same release objects are changed.
            switch (productSaleMethod)
            {
                case ProductSaleMethod.FIFO:
                    releaseDeliveries = releaseDeliveries
                        .OrderByDescending(x => x.Delivery.Date.Value)
                        .ThenByDescending(x => x.Delivery.Number.Value)
                        .ThenByDescending(x => x.Delivery.Id.Value)
                        .ToList();
                    break;
                case ProductSaleMethod.LIFO:
                    releaseDeliveries = releaseDeliveries
                        .OrderBy(x => x.Delivery.Date.Value)
                        .ThenBy(x => x.Delivery.Number.Value)
                        .ThenBy(x => x.Delivery.Id.Value)
                        .ToList();
                    break;
                default:
                    // Unlike SortStock, an unknown sale method is reported as failure here rather
                    // than thrown.
                    return false;
            }

            var i = 0;
            do
            {
                var releaseDeliveryForDecrement = releaseDeliveries[i];
                var quantityInRelease = releaseDeliveryForDecrement.Quantity.Value;
                // Each release gives up at most its own quantity and may be left at zero. Example:
                // removing 6 from releases holding 4 and 5 leaves 0 and 3.
                var quantityToDecrement = excessQuantity > quantityInRelease ? quantityInRelease : excessQuantity;
                excessQuantity -= quantityToDecrement;
                releaseDeliveryForDecrement.Quantity.Value -= quantityToDecrement;
                i += 1;
            }
            while (excessQuantity > decimal.Zero && i < releaseDeliveries.Count);

            return excessQuantity == decimal.Zero;
        }
    }
}
