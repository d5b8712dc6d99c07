/*
 * Reads InventoryStates rows by product and inventory, by a set of products in one inventory, or
 * by product across all inventories. Results are materialized before the context created for the
 * call is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Inventory
{
    public class InventoryStateRepository : IInventoryStateRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        public InventoryStateRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public InventoryState GetInventoryState(int productId, int inventoryId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // FirstOrDefault returns null when the product has no state row in that inventory.
                // Since there is no ordering, which row is returned when several match is not
                // fixed.
                var inventory = tradeDbContext.InventoryStates.Where(x => x.ProductId == productId && x.InventoryId == inventoryId).FirstOrDefault();
                return inventory;
            }
        }

        public IList<InventoryState> GetInventoryStates(IList<int> productIds, int inventoryId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // productIds.Contains is translated into an IN filter over the given ids, so an
                // empty list yields an empty result.
                var inventory = tradeDbContext.InventoryStates.Where(x => productIds.Contains(x.ProductId) && x.InventoryId == inventoryId).ToList();
                return inventory;
            }
        }

        public IList<InventoryState> GetInventoryStateForProduct(int productId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var inventory = tradeDbContext.InventoryStates.Where(x => x.ProductId == productId).ToList();
                return inventory;
            }
        }
    }
}
