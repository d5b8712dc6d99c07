// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing
{
    public class BasePrice
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public decimal Value { get; set; }
        public string Currency { get; set; }
    }
}
