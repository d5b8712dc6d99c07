// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    public class ProductElement
    {
        public int Id { get; set; }
        public int? ProductSetId { get; set; }
        public int ElementId { get; set; }
        public double Count { get; set; }
    }
}
