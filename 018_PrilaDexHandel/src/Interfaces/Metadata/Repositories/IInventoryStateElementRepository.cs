/*
 * Reads inventory state elements for a product, either in every inventory or in one inventory, and
 * returns a product's reservation amounts in one inventory as a list of doubles.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IInventoryStateElementRepository
    {
        IList<InventoryStateElement>
            GetInventoryStateElementForProduct(int productId);

        IList<double>
            GetAmountReservationStateForProductAndInventory(int productId, int inventoryId);

        IList<InventoryStateElement>
            GetInventoryStateElementForProductAndInventory(int productId, int inventoryId);


    }
}
