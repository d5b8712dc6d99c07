// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Prices
{
    public class CurrencyPriceParameter
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public decimal Value { get; set; }
        public string Unit { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? CreatedBy { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Product Product { get; set; }
    }
}
