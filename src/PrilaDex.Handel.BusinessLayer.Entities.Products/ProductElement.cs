// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    public class ProductElement
    {
        public double Count { get; set; }
        public int Id { get; set; }
        public int ProductSetId { get; set; }
        public int ElementId { get; set; }
        public string ProductSetShortcut { get; set; }
        public string ElmentShortcut { get; set; }
        public string UnitOfMeasurment { get; set; }
        public virtual ProductSet ProductSet { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Product Element { get; set; }
    }
}
