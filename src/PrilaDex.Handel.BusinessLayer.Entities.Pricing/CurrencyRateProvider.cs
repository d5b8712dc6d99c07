// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using Symfonia.Common.Defs;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// Gives the active rate of a currency, read through the program's currency rate repository.
    /// </summary>
    public class CurrencyRateProvider
    {
        /// <summary>The active rate of the currency with this shortcut; 0 when it has none.</summary>
        public decimal GetCurrencyRate(string currency)
        {
            var rate = FServiceLocator.GetInstance<ICurrencyRateRepository>().GetActiveCurrencyRate(currency);
            return rate == null ? 0 : (decimal)rate.Value;
        }
    }
}
