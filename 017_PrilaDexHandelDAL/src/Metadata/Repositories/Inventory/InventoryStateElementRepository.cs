/*
 * Queries InventoryStateElements rows for one product, keeping only rows whose IsAccepted equals
 * 1. The three methods differ in their extra filters. The first takes every type across all
 * inventories. The second takes type 2 rows in one inventory and projects them to the reservation
 * amount. The third takes type 1 rows in one inventory as full entities. Each query is
 * materialized with ToList inside its own short-lived context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Inventory
{
    public class InventoryStateElementRepository : IInventoryStateElementRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        public InventoryStateElementRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public IList<InventoryStateElement> GetInventoryStateElementForProduct(int productId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var inventory = tradeDbContext.InventoryStateElements.Where(x => x.ProductId == productId && x.IsAccepted == 1).ToList();
                return inventory;
            }
        }

        public IList<double> GetAmountReservationStateForProductAndInventory(int productId, int inventoryId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Only AmountReservationsState is selected, so the caller gets one double per
                // matching row rather than a total. An empty list means there is no accepted type
                // 2 row for that product and inventory.
                var inventory = tradeDbContext.InventoryStateElements
                    .Where(x => x.Type == 2 && x.ProductId == productId && x.InventoryId == inventoryId && x.IsAccepted == 1)
                    .Select(x => x.AmountReservationsState)
                    .ToList();
                return inventory;
            }
        }

        public IList<InventoryStateElement> GetInventoryStateElementForProductAndInventory(int productId, int inventoryId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Uses the same product, inventory and acceptance filter as the reservation query,
                // but with type 1, and returns whole entities.
                var inventory = tradeDbContext.InventoryStateElements.Where(x => x.InventoryId == inventoryId && x.ProductId == productId && x.Type == 1 && x.IsAccepted == 1)
                    .ToList();
                return inventory;
            }
        }
    }
}
