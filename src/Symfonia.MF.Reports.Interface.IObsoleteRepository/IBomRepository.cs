using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Reports.Services.Services.Bom.Utils;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Order;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>The bill of materials of the selected order: its materials, their warehouses, stock, deliveries and issues.</summary>
    public interface IBomRepository
    {
        void SetInventory(BomItem selectedItem, InventoryState selectedInventory);

        ICollection<BomItem> GetBomItems(int orderId);

        /// <summary>Whether the product is not in the order's bill of materials yet.</summary>
        bool CanAttachProductToOrderBom(int orderId, int productId);

        bool SetDefaultInventory(BomItem bomItem);

        void GetDeliveries(BomItem bomItem, int inventoryId);

        void GetValuesForItems(IEnumerable<BomItem> bomItems);

        ICollection<InventoryDocumentDTO> GetIssueDocummentsForOrder(Order selectedOrder);

        double? GetCollectedQuantities(BomItem bomItem, InventoryState inventoryState);

        void GetValuesForBomItem(BomItem bomItem);

        /// <summary>Adds the product to the order's bill of materials, issued from the default warehouse.</summary>
        Tuple<bool, string> AttachProduct(int orderId, int productId, BomItem newBomItem, double quantityToRelase, string userCode);

        void CreateEmptyInventoryState(BomItem bomItem);

        void SetInventoryStateCollectedQuantity(BomItem bomItem, InventoryState inventoryState);

        void SetInventoryStateCode(InventoryState inventoryState);

        List<GetCollectedQuantityResult> GetCollectedQuantities(int orderId);

        List<IGrouping<BomItem, Models.Delivery.Delivery>> GetDeliveriesForBomItems(IEnumerable<BomItem> bomItems);

        List<IGrouping<BomItem, InventoryState>> GetInventoryStates(IEnumerable<BomItem> bomItems);
    }
}
