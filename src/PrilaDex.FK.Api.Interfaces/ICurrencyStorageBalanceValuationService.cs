using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>Currency and PLN balances of currency-storage accounts at a period end.</summary>
    public interface ICurrencyStorageBalanceValuationService
    {
        ICollection<CurrencyCumulativeBalanceDTO> GetCurrencyBalanceValuation(string currency, DateTime periodEndDate, bool includeBuffer, ICollection<string> fullAccountList);
    }
}
