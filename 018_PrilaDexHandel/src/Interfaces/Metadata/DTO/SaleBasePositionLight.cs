/*
 * Extends the light trade position with sale pricing data: net and gross price-list prices,
 * original prices with their currencies, a base price, an optional discount and a reservation
 * stock code. The static Props list joins these names with the base class's names, and a position
 * counts as empty only if its gross price is also zero.
 */
using PrilaDex.Common.Interfaces.Life;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class SaleBasePositionLight : TradeBasePositionLight
    {
        public string CN { get; set; }

        public string CodePKWIU { get; set; }

        public int PriceTypeId { get; set; }

        public decimal PriceListPrice { get; set; }

        public decimal PriceListPriceGross { get; set; }

        public decimal OriginalPriceListPrice { get; set; }

        public string OriginalPriceListPriceCurrency { get; set; }

        public decimal OriginalBasePrice { get; set; }

        public string OriginalBasePriceCurrency { get; set; }

        public decimal BasePricePLN { get; set; }

        // Zmiana z decimal na decimal? ze względu na błąd w Accountingu
        public decimal? Discount { get; set; }

        public bool IsProductDiscountAllowed { get; set; }

        public string ReservationStockCode { get; set; }
        public decimal ServiceExpense { get; set; }

        /// <summary>
        /// Uses the gross price-list price when the parent's parent has PriceKind.Value equal to 1,
        /// and the net one otherwise, times Quantity. For example, 12.30 gross × 2 gives 24.60.
        /// Because the call goes through dynamic, _Parent must be set and must expose
        /// Parent.PriceKind at runtime.
        /// </summary>
        public virtual decimal PreDiscountValue =>
            (((dynamic)_Parent).Parent.PriceKind.Value == 1 ? PriceListPriceGross : PriceListPrice) * Quantity;

        protected static readonly string[] LocalProps = new[]
        {
            nameof(CN),
            nameof(CodePKWIU),
            nameof(PriceTypeId),
            nameof(PriceListPrice),
            nameof(PriceListPriceGross),
            nameof(OriginalPriceListPrice),
            nameof(OriginalPriceListPriceCurrency),
            nameof(OriginalBasePrice),
            nameof(OriginalBasePriceCurrency),
            nameof(BasePricePLN),
            nameof(Discount),
            nameof(IsProductDiscountAllowed),
            nameof(ReservationStockCode),
            nameof(ServiceExpense)
        };

        /// <summary>
        /// The `new` keyword hides the base Props, so callers of this type get this type's names
        /// merged with the base names.
        /// </summary>
        public new static string[] Props => MergeProps(LocalProps, TradeBasePositionLight.Props);

        /// <summary>
        /// Adds a zero PriceGross to the base emptiness check.
        /// </summary>
        public override bool IsEmpty() =>
            base.IsEmpty()
            && PriceGross == 0
            ;
    }
}
