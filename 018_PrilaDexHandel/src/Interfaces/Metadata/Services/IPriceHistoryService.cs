/*
 * Opens price history windows for a price list, given its id, name and description, or for a
 * product.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IPriceHistoryService
    {
        void ShowPriceListPriceHistoryWindow(int priceListId, string priceListName, string priceListDescription);
        void ShowProductPriceHistoryWindow(int productId);
    }
}
