/*
 * Declares data access for an order's bill-of-materials items: loading them by order id, choosing
 * inventories for them, filling their values and deliveries, checking whether a product can join
 * the order BOM, and reading issue documents and collected quantities.
 */
using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Document;

namespace PrilaDex.Reports.Services.Interfaces.Bom
{
    public interface IBomRepository
    {
        void SetInventory(BomItem selectedItem, InventoryState selectedInventory);

        ObservableCollection<BomItem> GetBomItems(int orderId);

        bool CanAttachProductToOrderBom(int orderId, int productId);

        bool SetDefaultInventory(BomItem bomItem);

        /// <summary>
        /// Returns void, so nothing found for the item and inventory id comes back as a return
        /// value.
        /// </summary>
        void GetDeliveries(BomItem bomItem, int inventoryId);

        void GetValuesForItems(ObservableCollection<BomItem> bomItems);

        ObservableCollection<InventoryDocumentDTO> GetIssueDocummentsForOrderAsync(Symfonia.MF.Reports.Models.Order.Order orderRepositorySelectedOrder);

        /// <summary>
        /// The result is nullable, so callers must handle a missing quantity as well as zero.
        /// </summary>
        double? GetCollectedQuantities(BomItem bomItem, InventoryState inventoryState);

        void GetValuesForBomItem(BomItem bomItem);
    }
}
