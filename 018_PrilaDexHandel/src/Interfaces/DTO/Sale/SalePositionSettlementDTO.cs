/*
 * Builds a uniform settlement record for a sale position from three kinds of source row.
 * Sale-position and foreign-order settlements give a quantity and the document number, with no
 * warehouse delivery and zero value. Reservation settlements bring the delivery, value, Guid and
 * inventory. The original quantity and value start equal to the current ones.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public class SalePositionSettlementDTO
            : ISalePositionSettlementDTO
    {
        public SalePositionSettlementDTO() { }
        public SalePositionSettlementDTO(SalePositionSettlementDBO dbo)
        {
            Id = dbo.SettlementId;
            // No delivery here: id 0, an empty WarehouseDeliveryDTO and InventoryId 0, and Guid
            // stays Guid.Empty.
            WarehouseDeliveryId = 0;
            SalePositionId = dbo.SalePositionId;
            OperationDate = dbo.DocumentDate;
            Quantity = dbo.Quantity;
            OriginalQuantity = dbo.Quantity;
            Value = decimal.Zero;
            OriginalValue = decimal.Zero;
            WarehouseDelivery = new WarehouseDeliveryDTO();
            InventoryDocumentNumber = dbo.DocumentNumber;
            InventoryId = 0;
        }

        /// <summary>
        /// Same mapping as the sale-position constructor, except that the order position id fills
        /// SalePositionId.
        /// </summary>
        public SalePositionSettlementDTO(ForeignOrderPositionSettlementDBO dbo)
        {
            Id = dbo.SettlementId;
            WarehouseDeliveryId = 0;
            SalePositionId = dbo.OrderPositionId;
            OperationDate = dbo.DocumentDate;
            Quantity = dbo.Quantity;
            OriginalQuantity = dbo.Quantity;
            Value = decimal.Zero;
            OriginalValue = decimal.Zero;
            WarehouseDelivery = new WarehouseDeliveryDTO();
            InventoryDocumentNumber = dbo.DocumentNumber;
            InventoryId = 0;
        }

        public SalePositionSettlementDTO(DocumentReservationSettlementDBO dbo)
        {
            Id = dbo.Id;
            WarehouseDeliveryId = dbo.WarehouseDeliveryId;
            // A null SalePositionId becomes 0, so this constructor never leaves the property null.
            SalePositionId =dbo.SalePositionId!=null? dbo.SalePositionId.Value:0;
            OperationDate = dbo.OperationDate;
            Quantity = dbo.Quantity;
            OriginalQuantity = dbo.Quantity;
            Value = dbo.Value;
            OriginalValue = dbo.Value;

            Guid = dbo.SalePositionGuid;

            // When the source has no delivery, WarehouseDelivery stays null and InventoryId below
            // falls back to 0.
            if (dbo.WarehouseDelivery != null)
            {
                WarehouseDelivery = new WarehouseDeliveryDTO(dbo.WarehouseDelivery);
            }
            // Reservation settlements carry no document number, so it is set to an empty string.
            InventoryDocumentNumber ="";
            InventoryId = WarehouseDelivery != null ? WarehouseDelivery.InventoryId : 0;
        }

        public int Id { get; set; }
        public Guid Guid { get; set; }
        public int WarehouseDeliveryId { get; set; }
        public int? SalePositionId { get; set; }
        public DateTime? OperationDate { get; set; }

        public decimal Quantity { get; set; }
        public decimal Value { get; set; }

        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }

        public WarehouseDeliveryDTO WarehouseDelivery { get; set; }

        public string InventoryDocumentNumber { get; set; }
        public int InventoryId { get; set; }
    }
}
