// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    public class TradePositionRemainingQuantityDTO
    {
        public int TradePositionId { get; set; }
        public short OrdinalNumber { get; set; }
        public string UserOrdinalNumber { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal ConversionFactorUoM { get; set; }
        public decimal TradeQuantity { get; set; }
        public decimal InventoryQuantity { get; set; }
    }
}
