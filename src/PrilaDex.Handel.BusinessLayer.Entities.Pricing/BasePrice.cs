// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing
{
    public class BasePrice
    {
        public decimal Value { get; set; }
        public string Currency { get; set; }
        public virtual ProductPricingInfo ProductPricingInfo { get; set; }
    }
}
