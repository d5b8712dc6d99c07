// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    public class SalePositionDTO
    {
        public int Ordinal { get; set; }
        public int DocumentId { get; set; }
        public int Id { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountAmountInCurrency { get; set; }
        public decimal PriceListPriceInCurrency { get; set; }
    }
}
