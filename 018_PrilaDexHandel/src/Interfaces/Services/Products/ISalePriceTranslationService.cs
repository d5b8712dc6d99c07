/*
 * Updates a product's sale prices after its buy price changes, and decides per translation mode
 * whether they should change.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Products
{
    public interface ISalePriceTranslationService
    {
        void UpdateSalePricesAfterBuyPriceChange(Product product);

        bool ShouldChangeSalePricesAfterBuyPriceChanged(double newBuyPrice, double salePrice, SalePriceTranslation translation);
    }

    /// <summary>
    /// Values are explicit and 1 has no member, so stored numbers map to members only by these
    /// exact values.
    /// </summary>
    public enum SalePriceTranslation
    {
        None = 0,
        AutomaticAfterBuyPriceChange = 2,
        AutomaticIfBuyPriceHigherThanBasePrice = 3,
        ManualAfterBuyPriceChange = 4,
        ManualIfBuyPriceHigherThanBasePrice = 5
    }
}
