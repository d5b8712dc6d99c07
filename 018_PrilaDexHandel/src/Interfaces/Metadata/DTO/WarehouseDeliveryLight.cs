/*
 * Flat row of a warehouse delivery with the same thirteen fields as the WarehouseDelivery wrapper,
 * held as plain settable properties. Props exposes the list of their names.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class WarehouseDeliveryLight : LightDataRow
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public bool IsExhausted { get; set; }

        public bool IsIssued { get; set; }

        public decimal Price { get; set; }

        public decimal StockQuantity { get; set; }

        public decimal StockValue { get; set; }

        public decimal AvailableQuantity { get; set; }

        public decimal AvailableValue { get; set; }

        public bool IsQuantitativeReservation { get; set; }

        public int InventoryId { get; set; }

        public Guid Guid { get; set; }

        public static string[] Props => LocalProps;

        /// <summary>
        /// The names are plain strings in declaration order, not nameof expressions, so renaming a
        /// property does not update this list.
        /// </summary>
        protected static readonly string[] LocalProps = new[] 
        { 
            "Id", 
            "Name", 
            "Date", 
            "IsExhausted", 
            "IsIssued", 
            "Price", 
            "StockQuantity", 
            "StockValue", 
            "AvailableQuantity", 
            "AvailableValue", 
            "IsQuantitativeReservation", 
            "InventoryId", 
            "Guid" 
        };
    }
}
