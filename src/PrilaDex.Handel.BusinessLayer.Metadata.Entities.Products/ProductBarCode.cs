// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    public class ProductBarCode
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public Guid UnitTypeGuid { get; set; }
        public string UnitTypeName { get; set; }
        public string BarCodeValue { get; set; }
        public bool SendToKSeF { get; set; }
    }
}
