/*
 * Records how much quantity and value of one warehouse delivery a reservation took on an operation
 * date. It also carries optional ids of a foreign order position, a sale position and an inventory
 * position, and loads the delivery itself as WarehouseDelivery.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class DocumentReservationSettlementDBO
    {
        public int Id { get; set; }

        public int WarehouseDeliveryId { get; set; }

        public int ReservationId { get; set; }

        public int? ForeignOrderPositionId { get; set; }

        public int? SalePositionId { get; set; }

        public int? InventoryPositionId { get; set; }

        public DateTime OperationDate { get; set; }

        public decimal Quantity { get; set; }

        public decimal Value { get; set; }

        public Guid SalePositionGuid { get; set; }

        public WarehouseDeliveryDBO WarehouseDelivery { get; set; }
    }
}
