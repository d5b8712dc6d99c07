using System;
using System.Collections.Generic;
using PrilaDex.Company.Interfaces.DTO;
using Symfonia.Common.DAL;

namespace PrilaDex.Company.Interfaces.Repositories
{
    /// <summary>
    /// The company's currency list, the currencies of the company database (HM.Currency): the code is
    /// its Shortcut; the predefined ones (PLN, EUR) keep their Guid.
    /// </summary>
    public class CurrencyRepository : ICurrencyRepository
    {
        public IEnumerable<Currency> GetAllCurrencies() =>
            DALSql.Query("SELECT Id, Guid, Shortcut, Name, IsActive FROM HM.Currency ORDER BY Shortcut", r => new Currency
            {
                Id = r.Get<int>("Id"), GuidId = r.Get<Guid>("Guid"), Code = r.Get<string>("Shortcut"), Name = r.Get<string>("Name"), IsActive = r.Get<bool>("IsActive"),
            });

        /// <summary>Stores a new currency, which takes the Id and Guid it is stored under.</summary>
        public void AddCurrency(Currency currency)
        {
            currency.GuidId = Guid.NewGuid();
            currency.Id = Convert.ToInt32(DALSql.Scalar("INSERT INTO HM.Currency (Guid, Shortcut, Name, IsActive) VALUES (@p0, @p1, @p2, @p3); SELECT CAST(SCOPE_IDENTITY() AS int)",
                currency.GuidId, currency.Code, currency.Name, currency.IsActive));
        }

        public void UpdateCurrency(Currency currency) =>
            DALSql.Execute("UPDATE HM.Currency SET Shortcut = @p0, Name = @p1, IsActive = @p2 WHERE Id = @p3", currency.Code, currency.Name, currency.IsActive, currency.Id);

        public void DeleteCurrency(int currencyId) => DALSql.Execute("DELETE FROM HM.Currency WHERE Id = @p0", currencyId);
    }
}
