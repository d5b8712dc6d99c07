/*
 * Fetches inventory state for one product in one inventory, for many products in one inventory, or
 * for one product in every inventory as a list.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IInventoryStateRepository
    {
        InventoryState
            GetInventoryState(int productId, int inventoryId);

        IList<InventoryState>
            GetInventoryStates(IList<int> productIds, int inventoryId);

        IList<InventoryState>
            GetInventoryStateForProduct(int productId);

    }
}
