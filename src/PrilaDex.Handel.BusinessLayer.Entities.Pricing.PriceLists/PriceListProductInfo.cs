// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    public class PriceListProductInfo
    {
        public int? PriceListId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductShortcut { get; set; }
        public virtual List<PriceListProductPrice> Prices { get; set; } = new List<PriceListProductPrice>();
    }
}
