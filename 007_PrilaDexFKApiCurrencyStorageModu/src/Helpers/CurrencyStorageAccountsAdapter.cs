/*
 * Adapts ERPHelper calls to ICurrencyStorageAccountsAdapter. One method lists the currency storage
 * account numbers for a year. The other loads an account's currency balances as of a date. To do
 * that it reads the year's warehouse storage config, wraps the account and year in an
 * AccountModel, and passes both, with the injected evidence-number service, to
 * ERPHelper.GetBatchModels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Helpers
{
    public class CurrencyStorageAccountsAdapter : ICurrencyStorageAccountsAdapter
    {
        /// <summary>
        /// In this class it is read only when it is passed to ERPHelper.GetBatchModels on each
        /// balance request.
        /// </summary>
        private readonly IFkEvidenceNumbers fkEvidenceNumbers; 
        
        public CurrencyStorageAccountsAdapter(IFkEvidenceNumbers fkEvidenceNumbers)
        {
            this.fkEvidenceNumbers = fkEvidenceNumbers;
        }
        public List<string> GetAccountsNumberByYear(int yearId)
        {
            var n = new List<string>();

            // Any exception from the ERP lookup is discarded, so a failed lookup returns the same
            // empty list as a year with no accounts.
            try
            {
                n = ERPHelper.GetCurrencyStorageAccountsByYear(yearId);
            }
            catch
            {
            }

            return n;
        }

        public void GetCurrencyBalance(string accountNumer, int yearId, DateTime? toDate, out IList<ICurrencyBalance> currencyBalance)
        {
            var dt = toDate ?? DateTime.Now;
            currencyBalance = new List<ICurrencyBalance>();

            // This check runs before the try block, so its ArgumentException reaches the caller as
            // is and is not wrapped in the InvalidOperationException below.
            if (string.IsNullOrEmpty(accountNumer))
            {
                throw new ArgumentException("Numer konta accountNumer jest pusty");
            }


            try
            {
                Model.ConfigModel cm = ERPHelper.GetWarehouseStorageConfig(yearId);

                Model.AccountModel am = new Model.AccountModel()
                { Account = accountNumer, YearId = yearId };

                var c = ERPHelper.GetBatchModels(cm, fkEvidenceNumbers, yearId, am, dt);

                // Cast throws if a returned item does not implement ICurrencyBalance, and that
                // exception is wrapped below like any other failure.
                currencyBalance = c.Cast<ICurrencyBalance>().ToList();

            }
            catch (Exception e)
            {

                throw new InvalidOperationException($"Nie udało się pobrać stanu walut dla konta '{accountNumer}' na dzień {dt.Date:yyyy-MM-dd}.",e);
            }
        }
    }
}
