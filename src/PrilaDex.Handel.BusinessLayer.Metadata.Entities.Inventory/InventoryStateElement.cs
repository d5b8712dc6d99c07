// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory
{
    public class InventoryStateElement
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int InventoryId { get; set; }
        public double AmountToSale { get; set; }
        public int? CountryOfOriginId { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string InventoryDocumentNumber { get; set; }
        public int? InventoryDocumentId { get; set; }
        public decimal Price { get; set; }
        public short Type { get; set; }
        public double AmountReservationsState { get; set; }
        public int IsAccepted { get; set; }
        public string Number { get; set; }
    }
}
