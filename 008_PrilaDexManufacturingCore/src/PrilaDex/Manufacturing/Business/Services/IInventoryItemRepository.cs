/*
 * Defines internal lookup by numeric ID or string code, listing, saving and deleting of inventory
 * items.
 */
using PrilaDex.Manufacturing.Core.Business;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Manufacturing.Business.Services
{
    internal interface IInventoryItemRepository
    {
        IProductionInventoryItem GetItemById(int id);
        IProductionInventoryItem GetItemByCode(string code);
        System.Collections.Generic.IEnumerable<IProductionInventoryItem> GetItems();
        /// <summary>
        /// Unlike GetItems, returns IQueryable so callers can compose further LINQ operators on it.
        /// </summary>
        System.Linq.IQueryable<IProductionInventoryItem> GetItemsQueryable();
        void Save(IProductionInventoryItem item);
        void Delete(IProductionInventoryItem item);
    }
}
