/*
 * Holds the outcome of a position recalculation: the resolved product data, VAT rate and unit,
 * prices before and after discount, net and gross values, and a second set of PL-suffixed amounts.
 * For a composite position, each element gets its own result of the same type in
 * ElementsCalculationResult, which forms a tree.
 */
using PrilaDex.Handel.Interfaces.DTO.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Pricings
{
    public class PositionRecalculationResult
    {
        public DocumentProductInfoDTO ProductInfo { get; set; }
        public int VatRateId { get; set; }
        public bool IsReverseCharge { get; set; }
        public string UnitOfMeasurement { get; set; }

        public string Currency { get; set; }

        public decimal BasePrice { get; set; }

        public decimal PriceListPrice { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public bool RemoveUsersDiscount { get; set; }
        public decimal PriceWithDiscount { get; set; }

        /// <summary>
        /// Holds the discounted price before rounding, next to the rounded PriceWithDiscount.
        /// </summary>
        public decimal PriceWithDiscountWithoutRounding { get; set; }
        
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }

        public decimal PricePL { get; set; }
        public decimal PriceWithDiscountPL { get; set; }
        public decimal ValueNetPL { get; set; }
        public decimal ValueVatPL { get; set; }

        public string JPK_V7 { get; set; }
        /// <summary>
        /// List with <see cref="PositionRecalculationResult"/> returned if composite position is being recalculated
        /// </summary>
        public List<PositionRecalculationResult> ElementsCalculationResult { get; set; }

        //for product set custom price
        public decimal OriginalBasePrice { get; set; }
        /// <summary>
        /// Paired with OriginalBasePrice: the currency in which that base price was given.
        /// </summary>
        public string OriginalBasePriceCurrency { get; set; }
        public decimal BasePricePLN { get; set; }

        public bool IsCustomPrice { get; set; }
    }
}
