// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class OrderPositionProduct
    {
        public int OrderPositionId { get; set; }
        public int ProductId { get; set; }
        public decimal Amount { get; set; }
        public string UnitOfMeasureName { get; set; }
        public string DefaultUnitOfMeasure { get; set; }
        public string AdditionalUnitOfMeasure1 { get; set; }
        public decimal AdditionalUnitOfMeasure1ConversionFactor { get; set; }
        public string AdditionalUnitOfMeasure2 { get; set; }
        public decimal AdditionalUnitOfMeasure2ConversionFactor { get; set; }
    }
}
