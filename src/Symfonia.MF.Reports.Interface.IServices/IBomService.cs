using System.Collections.Generic;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Document;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The materials of an order's bill of materials and the stock documents made for them.</summary>
    public interface IBomService
    {
        /// <summary>The income documents of the order that a correction can be made to.</summary>
        ICollection<InventoryDocumentDTO> GetIncomeDocumentToCorrection(int orderId);

        /// <summary>The deliveries that a line of an issue (RW) document took its material from.</summary>
        ICollection<DeliveryDTO> GetDeliveriesByRwDocumentPosition(int? documentRwPositionId);
    }
}
