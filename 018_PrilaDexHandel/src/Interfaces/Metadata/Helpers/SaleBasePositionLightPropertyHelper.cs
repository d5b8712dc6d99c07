/*
 * Holds fixed lists of sale-position property names, each naming the subset of fields that one
 * operation needs, in line with the helper's stated aim of sending less data. The two lists that
 * extend the TradeBasePositionLightPropertyHelper lists are built once, when this type is
 * initialized. The fields are readonly, but their array elements can still be overwritten.
 */
using System.Linq;

/// <summary>
/// Helper służący do zmniejszania ilości wysyłanych danych i zwiększania szybkości przeliczania lub edycji danego dokumentu.
/// </summary>
namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    public static class SaleBasePositionLightPropertyHelper
    {
        /// <summary>
        /// Names the fields needed to validate a position: quantities, product, price, VAT rate and
        /// units of measure.
        /// </summary>
        public readonly static string[] ValidationProperties = new[]
            { 
                "OrdinalNumber",
                "ProductId", "Description", "Quantity", "EvidenceQuantity", "ReservationQuantity", "CompletedQuantity", "Price",
                "ReservationType", "VatRateId", "ConversionFactorUoM", "UnitOfMeasurement", "EvidenceUnitOfMeasurement",
            };
        /// <summary>
        /// Appends price-specific names to the base trade list. Concat does not remove duplicates,
        /// so a name present in both lists appears twice in the result.
        /// </summary>
        public readonly static string[] GetPricesProperties = TradeBasePositionLightPropertyHelper.GetPricesProperties.Concat(new[]
            { 
                "PriceTypeId", "PriceListPrice", "PriceListPriceGross", "Discount", "OO", "OriginalPriceListPriceCurrency",
                "OriginalPriceListPrice", "OriginalBasePrice", "OriginalBasePriceCurrency", "BasePricePLN", "ServiceExpense"
            }).ToArray();
        /// <summary>
        /// Id, ProductId, Quantity and IsService are enough to compare a position's quantity with
        /// stock.
        /// </summary>
        public readonly static string[] CheckQuantityAboveInventoryAmountProperties = new[]
            {
                "Id", "ProductId", "Quantity", "IsService"
            };
        /// <summary>
        /// Covers only the ordinal, node, quantity, list prices and net and gross values used for
        /// summing.
        /// </summary>
        public readonly static string[] GetSumProperties = new[]
            {
                "OrdinalNumber", "NodeId", "Quantity", "PriceListPrice", "PriceListPriceGross", "Value", "ValueGross"
            };
        /// <summary>
        /// Extends the base calculation list with the net and gross list prices.
        /// </summary>
        public readonly static string[] CalculationProperties = TradeBasePositionLightPropertyHelper.CalculationProperties.Concat(new[]
            {
                "PriceListPrice", "PriceListPriceGross"
            }).ToArray();
        /// <summary>
        /// Lists the values, prices, units, VAT and descriptive fields copied back when position
        /// changes are applied.
        /// </summary>
        public readonly static string[] UpdatePositionsChangesProperties = new[]
            {
                "ValueVat", "ValueVatPLN", "Value", "ValuePLN", "ValueGross", "ValueGrossPLN",
                "PriceListPrice", "PriceListPriceGross", "Price", "PricePLN", "PriceGross", "PriceGrossPLN",
                "OriginalPriceListPrice", "OriginalPriceListPriceCurrency", "OriginalBasePrice", "OriginalBasePriceCurrency", 
                "BasePricePLN", "UnitOfMeasurement", "UnitQuantity", "EvidenceQuantity", "EvidenceUnitOfMeasurement", "VatRateId",
                "Description", "PriceTypeId", "CodePKWIU", "CN", "ProductId", "ConversionFactorUoM", "Quantity", "ServiceExpense"
            };
    }
}
