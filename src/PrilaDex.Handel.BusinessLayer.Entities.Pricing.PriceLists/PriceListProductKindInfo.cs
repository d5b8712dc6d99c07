// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    public class PriceListProductKindInfo
    {
        public int? PriceListId { get; set; }
        public int ProductKindId { get; set; }
        public virtual List<PriceListProductKindPrice> Prices { get; set; } = new List<PriceListProductKindPrice>();
    }
}
