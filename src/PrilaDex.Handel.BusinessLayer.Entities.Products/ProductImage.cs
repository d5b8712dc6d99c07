// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    public class ProductImage
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int ImageId { get; set; }
        public bool IsDefault { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Image Image { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Product Product { get; set; }
    }
}
