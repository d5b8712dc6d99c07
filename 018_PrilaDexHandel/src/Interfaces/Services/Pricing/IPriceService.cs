/*
 * Computes a price result from one set of price calculation parameters.
 */
using PrilaDex.Handel.Interfaces.DTO.Pricings;

namespace PrilaDex.Handel.Interfaces.Services.Pricing
{
    public interface IPriceService
    {
        PriceCalculationResult GetPrice(PriceCalculationParameters parameters);
    }
}
