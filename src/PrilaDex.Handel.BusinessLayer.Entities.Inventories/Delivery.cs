// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Inventories
{
    public class Delivery : InventoryStateElement
    {
        public bool IsValueAccepted { get; set; }
        public string InventoryDocumentNumber { get; set; }
        public int? ConnectedDeliveryId { get; set; }
        public int? InventoryDocumentId { get; set; }
        public int? SupplierId { get; set; }
        public int? PurchaseDocumentId { get; set; }
        public DateTime DeliveryDate { get; set; }
        public decimal BeginningAmount { get; set; }
        public decimal Price { get; set; }
        public double AmountToSale { get; set; }
        public decimal ValueToSale { get; set; }
        public decimal PzAmount { get; set; }
        public decimal InventoryStateAmount { get; set; }
        public decimal InventoryStateValue { get; set; }
        public bool IsAccepted { get; set; }
    }
}
