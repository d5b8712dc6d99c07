/*
 * Flat row of a delivery-documents card index: each instance carries document fields together with
 * product, store, provider, quantity, unit and price fields, and has no logic.
 */
using PrilaDex.Common.Interfaces.Attributes;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public class DeliveryDocumentsCardIndexDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string DocumentCode { get; set; }

        public string Shortcut { get; set; }

        public string ProductName { get; set; }

        public string Barcode { get; set; }

        public DateTime? Date { get; set; }

        public string Store { get; set; }

        public string Provider { get; set; }

        public double? Quantity { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Each of the four members tagged with CardIndexColumnVisibilityCheck passes the same
        /// string, so renaming that string means changing all four.
        /// </summary>
        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double? Price { get; set; }

        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double? Value { get; set; }

        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double ActualValue { get; set; }

        public string UnitDefault { get; set; }

        public double? QuantityDay { get; set; }

        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double? PriceDay { get; set; }

        public decimal DeliveryStatus { get; set; }

        public int ProductId { get; set; }
    }
}
