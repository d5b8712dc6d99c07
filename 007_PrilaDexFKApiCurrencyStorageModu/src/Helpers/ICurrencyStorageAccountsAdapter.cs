/*
 * Abstracts account lookups: the account numbers for a year, and the currency balances of one
 * account up to an optional date, returned through an out list.
 */
using PrilaDex.FK.Api.Interfaces;
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Helpers
{
    public interface ICurrencyStorageAccountsAdapter
    {
        List<string> GetAccountsNumberByYear(int yearId);

        void GetCurrencyBalance(string accountNumer, int yearId, DateTime? toDate, out IList<ICurrencyBalance> currencyBalance);
    }
}
