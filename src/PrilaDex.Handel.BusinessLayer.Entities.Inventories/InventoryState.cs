// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Inventories
{
    public class InventoryState
    {
        public int ProductId { get; set; }
        public int Id { get; set; }
        public double AmountInStore { get; set; }
        public double AmountToSale { get; set; }
        public double Value { get; set; }
        public int InventoryId { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Product Product { get; set; }
        public virtual Inventory Inventory { get; set; }
        public virtual AmountReservationsSummary AmountReservationsSummary { get; set; }
        public virtual ICollection<Delivery> DeliveriesInStore { get; set; } = new List<Delivery>();
    }
}
