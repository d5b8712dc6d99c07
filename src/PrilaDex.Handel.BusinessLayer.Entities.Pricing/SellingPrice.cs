// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing
{
    public class SellingPrice : Price
    {
        public int Id { get; set; }
        public decimal Value { get; set; }
        public decimal Margin { get; set; }
        public decimal MarkUp { get; set; }
        public bool IsConnectedWithBasePrice { get; set; }
        public int ProductId { get; set; }
        public virtual SellingPriceType Type { get; set; }
        public virtual ProductPricingInfo ProductPricingInfo { get; set; }
    }
}
