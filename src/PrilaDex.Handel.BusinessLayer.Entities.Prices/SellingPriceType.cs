// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Prices
{
    /// <summary>Selling price type (price A-D) with its kind, net or gross.</summary>
    public class SellingPriceType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public PriceKind Kind { get; set; }
    }
}
