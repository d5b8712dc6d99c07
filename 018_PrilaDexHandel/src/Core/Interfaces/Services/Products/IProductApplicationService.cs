/*
 * Declares recalculation of selling prices from the base price, either for one price or for every
 * price of a product.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Core.Interfaces.Services.Products
{
    public interface IProductApplicationService
    {
        void RecalculatePriceFromBasePrice(SellingPrice price);
        void RecalculateProductPricesFromBasePrice(IProductVat product);
    }
}
