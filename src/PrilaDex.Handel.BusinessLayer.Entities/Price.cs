// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class Price
    {
        public int Id { get; set; }
        public int? PriceTypeId { get; set; }
        public int ProductId { get; set; }
        public short PriceKind { get; set; }
        public decimal Value { get; set; }
        public string Currency { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? CreatedBy { get; set; }
        public int? PriceListId { get; set; }
        public int ProductKindId { get; set; }
        public virtual Product Product { get; set; }
    }
}
