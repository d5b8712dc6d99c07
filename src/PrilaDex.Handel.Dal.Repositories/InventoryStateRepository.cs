// Part of InventoryStateRepository (PrilaDex.Handel.Dal.Repositories): the stock of products by warehouse
// for lists, from the products view (ProductsShortView), the stock rows and the warehouses.
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO.Products;

namespace PrilaDex.Handel.Dal.Repositories
{
    public partial class InventoryStateRepository
    {
        /// <summary>
        /// One row for each stock row of a product, in the warehouse given (all when null). The query runs on
        /// the working context's TradeDbContext when one is given, else on a context of its own that stays
        /// open for as long as the caller uses the query. showEmptyState false leaves out rows with nothing
        /// in store; ignoreServices leaves out the service kinds of the product types dictionary.
        /// </summary>
        public IQueryable<ProductInventoryStateInfo> GetProductInventoryStateInfo(int? inventoryId, WorkingContext ctx, bool showEmptyState = true, bool ignoreServices = false)
        {
            TradeDbContext db = ctx != null ? ctx.Resolve(() => new TradeDbContext()) : new TradeDbContext();

            return from state in db.InventorySates
                   join product in db.ProductsShort on state.ProductId equals product.Id
                   join inventory in db.Inventories on state.InventoryId equals inventory.Id
                   where !inventoryId.HasValue || state.InventoryId == inventoryId.Value
                   where showEmptyState || state.AmountInStore != 0
                   where !ignoreServices || (product.ItemType != "usługa" && product.ItemType != "usługa marża")
                   select new ProductInventoryStateInfo
                   {
                       Id = product.Id,
                       Tag = product.Tag,
                       Shortcut = product.Shortcut,
                       Name = product.Name,
                       ItemType = product.ItemType,
                       BarCode = product.BarCode,
                       AmountInStore = state.AmountInStore,
                       AmountToSale = state.AmountToSale,
                       InventoryId = state.InventoryId,
                       InventoryShortcut = inventory.Shortcut,
                       IsActive = product.IsActive,
                       Unit = product.Unit,
                       DefaultUnit = product.DefaultUnit,
                       DefaultUnitMultiplier = product.DefaultUnitMultiplier
                   };
        }
    }
}
