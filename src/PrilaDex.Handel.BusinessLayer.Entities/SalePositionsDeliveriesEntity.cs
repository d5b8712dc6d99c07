// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class SalePositionsDeliveriesEntity
    {
        public int? SaleDocumentId { get; set; }
        public int? SalePositionId { get; set; }
        public string DeliveryName { get; set; }
        /// <summary>The Guid of the sale position the delivery belongs to (the e-invoice matches positions by it).</summary>
        public Guid? Guid { get; set; }
    }
}
