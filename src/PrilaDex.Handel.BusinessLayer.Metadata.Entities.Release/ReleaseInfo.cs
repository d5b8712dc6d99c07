// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release
{
    public class ReleaseInfo
    {
        public int Id { get; set; }
        public int PositionId { get; set; }
        public double Settled { get; set; }
        public int InventoryId { get; set; }
        public string InventoryName { get; set; }
        public decimal Price { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string DeliveryDocument { get; set; }
        public int DeliveryId { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string ReleaseDocument { get; set; }
        public int ReleaseDocumentId { get; set; }
    }
}
