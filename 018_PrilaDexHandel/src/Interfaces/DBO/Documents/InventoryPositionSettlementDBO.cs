/*
 * Records how much quantity and value of one warehouse delivery an inventory position used on an
 * operation date, with the delivery loaded as WarehouseDelivery.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class InventoryPositionSettlementDBO
    {
        public int Id { get; set; }
        public int WarehouseDeliveryId { get; set; }
        public int InventoryPositionId { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public WarehouseDeliveryDBO WarehouseDelivery { get; set; }
    }
}
