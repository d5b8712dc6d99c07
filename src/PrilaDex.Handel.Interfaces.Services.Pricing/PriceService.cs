// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the price factors that 017's PriceRepository reads.
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;

namespace PrilaDex.Handel.Interfaces.Services.Pricing
{
    /// <summary>
    /// The price of a product on a document: of the price factors that apply to the parameters (price
    /// lists, the product's own price), the price and the discount of the greatest weight
    /// (PriceCalculationFactor.GetWeight); another factor of the same weight with a different value is a
    /// conflict. No price factor gives a price of 0.
    /// </summary>
    public class PriceService : IPriceService
    {
        private readonly IPriceRepository priceRepository;

        public PriceService(IPriceRepository priceRepository)
        {
            this.priceRepository = priceRepository;
        }

        public PriceCalculationResult GetPrice(PriceCalculationParameters parameters)
        {
            var factors = priceRepository.GetPriceCalculationFactors(parameters);
            var prices = factors.Where(f => f.IsPrice).OrderByDescending(f => f.GetWeight()).ToList();
            var discounts = factors.Where(f => !f.IsPrice).OrderByDescending(f => f.GetWeight()).ToList();
            var result = new PriceCalculationResult();
            if (prices.Count > 0)
            {
                var price = prices[0];
                result.Price = price.Price;
                result.Currency = price.Currency;
                result.PriceConflict = prices.Skip(1).Any(f => f.GetWeight() == price.GetWeight() && (f.Price != price.Price || f.Currency != price.Currency));
            }
            if (discounts.Count > 0)
            {
                var discount = discounts[0];
                result.Discount = discount.Price;
                result.DiscountConflict = discounts.Skip(1).Any(f => f.GetWeight() == discount.GetWeight() && f.Price != discount.Price);
            }
            return result;
        }
    }
}
