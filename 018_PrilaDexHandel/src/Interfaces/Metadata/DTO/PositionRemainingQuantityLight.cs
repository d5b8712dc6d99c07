/*
 * Holds the same eleven fields as PositionRemainingQuantity as plain auto-properties on a
 * LightDataRow, with the static Props list naming them.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools;
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PositionRemainingQuantityLight : LightDataRow
    {
        /// <summary>
        /// The names match the property names below, in declaration order, and Props returns this
        /// same array instance rather than a copy.
        /// </summary>
        protected static readonly string[] LocalProps = new[] { "IsSelected", "TradePositionId", "OrdinalNumber", "UserOrdinalNumber", "ProductId", "ProductCode", "Description", "UnitOfMeasurement", "ConversionFactorUoM", "Quantity", "RemainingQuantity" };
        public static string[] Props { get { return LocalProps; } }
        public bool IsSelected { get; set; }
        public Int32 TradePositionId { get; set; }
        public Int32 OrdinalNumber { get; set; }
        public string UserOrdinalNumber { get; set; }
        public Int32 ProductId { get; set; }
        public string ProductCode { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal ConversionFactorUoM { get; set; }
        public decimal Quantity { get; set; }
        public decimal RemainingQuantity { get; set; }
    }
}
