// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing
{
    public class SellingPriceType
    {
        public int Id { get; set; }
        public bool IsGross { get; set; }
        public string Symbol { get; set; }
        public bool IsActive { get; set; }
        public bool IsCardIndex { get; set; }
        /// <summary>The price type this one is linked to; none when empty or not positive.</summary>
        public int? LinkId { get; set; }
    }
}
