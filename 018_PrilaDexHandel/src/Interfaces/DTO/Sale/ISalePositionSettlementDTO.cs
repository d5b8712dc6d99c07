/*
 * Records how much of one warehouse delivery a sale position used, as a quantity and a value, with
 * the original quantity and value kept alongside. SalePositionId is nullable, so a settlement may
 * carry no position id.
 */
using System;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public interface ISalePositionSettlementDTO
    {
        int Id { get; set; }
        int WarehouseDeliveryId { get; set; }
        int? SalePositionId { get; set; }
        DateTime? OperationDate { get; set; }
        decimal Quantity { get; set; }
        decimal Value { get; set; }
        decimal OriginalQuantity { get; set; }
        decimal OriginalValue { get; set; }
        WarehouseDeliveryDTO WarehouseDelivery { get; set; }
        string InventoryDocumentNumber { get; set; }
        int InventoryId { get; set; }
    }
}
