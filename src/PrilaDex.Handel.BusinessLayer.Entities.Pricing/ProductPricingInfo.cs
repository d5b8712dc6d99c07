// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing
{
    public class ProductPricingInfo
    {
        public int ProductId { get; set; }
        public int TypeId { get; set; }
        public short PriceType { get; set; }
        /// <summary>Buy price per base unit, in <see cref="BuyPriceCurrency"/>.</summary>
        public decimal BuyPrice { get; set; }
        public string BuyPriceCurrency { get; set; }
        public virtual List<SellingPrice> SellingPrices { get; set; } = new List<SellingPrice>();
        public virtual BasePrice BasePrice { get; set; }

        /// <summary>Rates of the currencies the base and buy prices are held in.</summary>
        [NotMapped]
        public CurrencyRateProvider CurrencyRateProvider { get; } = new CurrencyRateProvider();
    }
}
