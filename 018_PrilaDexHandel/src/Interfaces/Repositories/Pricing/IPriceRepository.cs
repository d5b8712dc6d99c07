using PrilaDex.Handel.Interfaces.DTO.Pricings;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// Usługa udostępniająca operacje na cenach - obecnie służy do spraw współczynników obliczania ceny towaru na dokumencie
    /// </summary>
    public interface IPriceRepository
    {
        /// <summary>
        /// Returns the factors used to compute the price of a product on a document for the given
        /// parameters.
        /// </summary>
        List<PriceCalculationFactor> GetPriceCalculationFactors(PriceCalculationParameters parameters);
    }
}
