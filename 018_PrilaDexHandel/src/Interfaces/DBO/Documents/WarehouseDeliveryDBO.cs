/*
 * Describes one warehouse delivery of a product: its date, origin country and price, its on-hand
 * and still-available quantity and value, and its exhaustion, issue and reservation flags.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class WarehouseDeliveryDBO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int? CountryOfOriginId { get; set; }

        public DateTime Date { get; set; }

        public int ProductId { get; set; }


        public int InventoryId { get; set; }


        public bool IsExhausted { get; set; }

        public bool IsIssued { get; set; }

        public decimal Price { get; set; }

        public decimal StockQuantity { get; set; }

        public decimal StockValue { get; set; }

        /// <summary>
        /// The available figures are stored beside the stock figures and are not computed from them
        /// here.
        /// </summary>
        public decimal AvailableQuantity { get; set; }

        public decimal AvailableValue { get; set; }

        public bool IsQuantityReservation { get; set; }

        public Guid Guid { get; set; }
    }
}
