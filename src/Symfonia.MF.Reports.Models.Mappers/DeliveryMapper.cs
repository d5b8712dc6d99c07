/*
 * Copies a DW row's id, warehouse, product, product state and code into a new Delivery, and gives
 * null for a null row.
 */
using Symfonia.MF.Reports.Entities;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the ERP's delivery rows into the terminal's deliveries.</summary>
    public static class DeliveryMapper
    {
        /// <summary>
        /// Only these five values are copied.
        /// </summary>
        public static Delivery.Delivery ToDelivery(this DW entity) =>
            entity == null ? null : new Delivery.Delivery
            {
                Id = entity.Id,
                InventoryId = entity.InventoryId,
                ProductId = entity.ProductId,
                ProductState = entity.ProductState,
                Code = entity.Code
            };
    }
}
