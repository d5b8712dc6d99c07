// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    public class PriceListProductPrice
    {
        public int Id { get; set; }
        public decimal Value { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Pricing.SellingPriceType Type { get; set; }
        public int TypeId { get; set; }
        public string Currency { get; set; }
        public int? PriceListId { get; set; }
        public int ProductId { get; set; }
    }
}
