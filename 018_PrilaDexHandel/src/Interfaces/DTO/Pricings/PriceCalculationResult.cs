/*
 * Holds a calculated price and discount with a currency, an amount discount in its own currency,
 * and flags for conflicts, user-discount removal and custom price; no logic.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Pricings
{
    public class PriceCalculationResult
    {
        public decimal Price { get; set; }

        public decimal Discount { get; set; }

        public string Currency { get; set; }

        public decimal AmountDiscountPrice { get; set; }

        public string AmountDiscountCurrency { get; set; }

        public bool PriceConflict { get; set; }

        public bool DiscountConflict { get; set; }

        public bool RemoveUsersDiscount { get; set; }

        public bool CustomPrice { get; set; }
    }
}
