/*
 * Extends the document position view model with a price-list price and a discount amount.
 */
namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface ICommonSalePositionViewModel : IDocumentPositionViewModel
    {
        decimal PriceListPrice { get; set; }

        decimal DiscountAmount { get; set; }
    }
}
