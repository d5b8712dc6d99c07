// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    public class PriceList
    {
        public int Id { get; set; }
        public virtual ICollection<PriceListProductInfo> Products { get; set; } = new List<PriceListProductInfo>();
        public virtual ICollection<PriceListProductKindInfo> ProductKinds { get; set; } = new List<PriceListProductKindInfo>();
        public virtual ICollection<PriceListContractorInfo> Contractors { get; set; } = new List<PriceListContractorInfo>();
        public virtual ICollection<PriceListContractorKindInfo> ContractorKinds { get; set; } = new List<PriceListContractorKindInfo>();
    }
}
