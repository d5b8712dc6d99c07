/*
 * Recomputes a product's net base price from its buy price when the product's sale price
 * translation mode asks for it, then has the product business service recalculate the sale prices
 * from that base. It first lets the exchange service update the sale exchange for the buy price
 * field, then derives the exchange rate and sets a static flag before the recalculation. A
 * separate predicate answers the same mode question for a raw buy price and sale price.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Products.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Products;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class SalePriceTranslationService : ISalePriceTranslationService
    {
        private readonly IProductBusinessService _productBusinessService;
        private readonly IChangeExchangeService _changeExchangeService;
        public SalePriceTranslationService(IProductBusinessService productBusinessService, IChangeExchangeService changeExchangeService)
        {
            _productBusinessService = productBusinessService;
            _changeExchangeService = changeExchangeService;
        }

        public void UpdateSalePricesAfterBuyPriceChange(Product product)
        {
            if (product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticAfterBuyPriceChange || product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticIfBuyPriceHigherThanBasePrice)
            {
                _changeExchangeService.ChangeSaleExchange(product, product.BuyPrice.XPath);
                // Exchange stays 0 when a currency is set but its rate is missing or not positive,
                // and the check below then skips the update, so the division further down is never
                // reached with 0.
                double exchange = 0;
                var emptyCurrency = string.IsNullOrWhiteSpace(product.BasePriceCurrency.Value);
                if (emptyCurrency)
                {
                    exchange = 1;
                }
                else
                {
                    double getExchange = product.BasePriceExchange.Value ?? 0;
                    if (getExchange > 0)
                    {
                        exchange = getExchange;
                    }
                    else if (!emptyCurrency && product.BasePriceExchange != null && product.BasePriceExchange.Value > 0)
                    {
                        exchange = product.BasePriceExchange.Value ?? 0;
                    }
                }

                if(emptyCurrency || (!emptyCurrency && exchange > 0))
                {
                    // With a currency at rate 4, a buy price of 120 and a base netto of 25, the
                    // second mode compares 120 > 100 and sets base netto to 120 / 4 = 30. The
                    // first mode updates regardless of that comparison.
                    if (product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticAfterBuyPriceChange || (product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticIfBuyPriceHigherThanBasePrice
                        && product.BuyPrice.Value > product.BasePriceNetto.Value * exchange))
                    {

                        ProductOperations.ChangeSalePrice = true;
                        product.BasePriceNetto.Value = product.BuyPrice.Value / exchange;

                        _productBusinessService.RecalculateSalePrices(product, nameof(product.BasePriceNetto));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for the always-update mode, and for the higher-than mode only when
        /// newBuyPrice is strictly greater than salePrice. Every other mode, or equal prices, gives
        /// false.
        /// </summary>
        public bool ShouldChangeSalePricesAfterBuyPriceChanged(double newBuyPrice, double salePrice, SalePriceTranslation translation)
        {
            if(translation == SalePriceTranslation.AutomaticAfterBuyPriceChange)
            {
                return true;
            }

            if (translation == SalePriceTranslation.AutomaticIfBuyPriceHigherThanBasePrice)
            {
                if (newBuyPrice > salePrice)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
