/*
 * Declares reading, adding, updating and deleting the company's currencies; deletion takes only
 * the currency's integer Id, not the object.
 */
using System.Collections.Generic;
using PrilaDex.Company.Interfaces.DTO;

namespace PrilaDex.Company.Interfaces.Repositories
{
    /// <summary>
    /// The company's currency list.
    /// </summary>
    public interface ICurrencyRepository
    {
        IEnumerable<Currency> GetAllCurrencies();

        void AddCurrency(Currency currency);

        void UpdateCurrency(Currency currency);

        void DeleteCurrency(int currencyId);
    }
}
