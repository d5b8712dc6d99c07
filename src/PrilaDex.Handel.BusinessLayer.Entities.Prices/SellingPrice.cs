// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Prices
{
    public class SellingPrice : Price
    {
        public int ParameterKind { get; set; }
        public decimal Parameter { get; set; }
        public double Margin { get; set; }
        public decimal Markup { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public virtual SellingPriceType SellingPriceType { get; set; }
    }
}
