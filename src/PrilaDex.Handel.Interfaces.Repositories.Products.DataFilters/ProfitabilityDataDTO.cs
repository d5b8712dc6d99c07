// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Products.DataFilters
{
    /// <summary>Document line handed to the profitability window.</summary>
    public class ProfitabilityDataDTO
    {
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public global::PrilaDex.Handel.BusinessLayer.Enums.ProductType ProductType { get; set; }
        public decimal Quantity { get; set; }
        public decimal ValueNetto { get; set; }
        public string CurrencyCode { get; set; }
        public decimal? CurrencyVale { get; set; }
        public decimal Price { get; set; }
        public int OrdinalNumber { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal ConversionFactorUoM { get; set; }
    }
}
