/*
 * Loads non-tax cost and profit accounts for a year, flags each one against a fixed order of
 * validation checks, totals their balances by kind and saves their settings. GetNonTaxAccounts
 * reads the accounts from the repository and runs ValidateNonTaxAccounts on them, which writes a
 * ValidationFlag onto each account in place. CalculateSummaries works on whatever list the caller
 * passes in. SaveNonTaxAccounts records a telemetry event and then sends only each account's
 * Account and Kind to the repository. A telemetry failure is logged and does not stop the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using Microsoft.Practices.Prism.Logging;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{

    public class NonTaxAccountsSettingsService : INonTaxAccountsSettingsService
    {
        private readonly INonTaxAccountsRepository nonTaxAccountsRepository;
        private readonly IBookingAccountValidatorService bookingAccountValidatorService;
        private readonly ITelemetryLimitedService _telemetryService;
        private readonly ILoggerFacade _loggerFacade;

        public NonTaxAccountsSettingsService(INonTaxAccountsRepository nonTaxAccountsRepository,
            IBookingAccountValidatorService bookingAccountValidatorService,
            ITelemetryLimitedService telemetryService,
            ILoggerFacade loggerFacade)
        {
            this.nonTaxAccountsRepository = nonTaxAccountsRepository;
            this.bookingAccountValidatorService = bookingAccountValidatorService;
            _telemetryService = telemetryService;
            _loggerFacade = loggerFacade;
        }
        public List<NonTaxAccountDTO> GetNonTaxAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, DateTime periodDate, int userId)
        {
            // ToList materialises the repository result, so validation sets flags on the same
            // objects that are returned.
            var result = nonTaxAccountsRepository.ReadMainAccounts(yearId, includeBuffer, includeFinancialResults, periodIncreasing, periodDate, userId).ToList();
            ValidateNonTaxAccounts(result);
            return result;
        }

        /// <summary>
        /// Each total filters the whole list again. NonTaxCosts is cost debits minus cost credits,
        /// and NonTaxProfits is profit credits minus profit debits. For example, cost debits of 100
        /// and cost credits of 30 give NonTaxCosts 70. Accounts of any other kind add only to
        /// Count.
        /// </summary>
        public NonTaxAccountsSummaryDTO CalculateSummaries(IList<NonTaxAccountDTO> accounts)
        {
            return new NonTaxAccountsSummaryDTO()
            {
                CostCredits = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Costs).Sum(y => y.CreditBalance),
                CostDebits = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Costs).Sum(y => y.DebitBalance),
                ProfitCredits = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Profits).Sum(y => y.CreditBalance),
                ProfitDebits = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Profits).Sum(y => y.DebitBalance),
                NonTaxCosts = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Costs).Sum(y => y.DebitBalance) - accounts.Where(x => x.Kind == NonTaxAccountsTypes.Costs).Sum(y => y.CreditBalance),
                NonTaxProfits = accounts.Where(x => x.Kind == NonTaxAccountsTypes.Profits).Sum(y => y.CreditBalance) - accounts.Where(x => x.Kind == NonTaxAccountsTypes.Profits).Sum(y => y.DebitBalance),
                Count = accounts.Count()
            };
        }

        /// <summary>
        /// Each account gets the flag of the first check it fails, so reordering the branches
        /// changes which flag is reported. The checks compare each account with the whole list, so
        /// the cost grows with the square of the list size.
        /// </summary>
        public void ValidateNonTaxAccounts(IList<NonTaxAccountDTO> accounts)
        {
            foreach (var account in accounts)
            {
                if (!bookingAccountValidatorService.ValidateBookingAccount(account.Account))
                {
                    account.ValidationFlag = AccountValidationFlag.EmptyName;
                }
                else if (accounts.Where(x => x.Account == account.Account).Count() > 1)
                {
                    account.ValidationFlag = AccountValidationFlag.NameDuplication;
                }
                else if (accounts.Where(x => account.ExistsChildAccount(x.Account) && x.Account.Length > 0).Count() > 0)  //checking if there are some child accounts for existing account
                {
                    account.ValidationFlag = AccountValidationFlag.ExistSubaccounts;
                }
                else if (accounts.Where(x => account.ExistsParentAccount(x.Account) && x.Account.Length > 0).Count() > 0)  //checking if parent accounts for existing account exists
                {
                    account.ValidationFlag = AccountValidationFlag.HasParent;
                }
                else if (account.Kind != NonTaxAccountsTypes.Profits && account.Kind != NonTaxAccountsTypes.Costs)
                {
                    account.ValidationFlag = AccountValidationFlag.KindNull;
                }
                else if (!bookingAccountValidatorService.CheckIfProfitLossAccount(account.Account))
                {
                    account.ValidationFlag = AccountValidationFlag.IsntProfitLossAccount;
                }
                else if (!CheckBalanceAmountAndKind(account))
                {
                    account.ValidationFlag = AccountValidationFlag.AmountKindError;
                }
                else
                {
                    account.ValidationFlag = AccountValidationFlag.None;
                }

            }
        }

        /// <summary>
        /// A debit takes precedence: when both balances are non-zero, the kind must be Costs. For
        /// example, debit 50 and credit 20 with kind Profits returns false. When
        /// ValidateNonTaxAccounts calls this, Kind is already Profits or Costs, so the final branch
        /// is not reached from there.
        /// </summary>
        private bool CheckBalanceAmountAndKind(NonTaxAccountDTO account)
        {
            // Negative balances are rejected whatever the kind.
            if (account.DebitBalance < 0 || account.CreditBalance < 0)
            {
                return false;
            }
            else if (account.DebitBalance == 0 && account.CreditBalance == 0 && account.Kind != NonTaxAccountsTypes.NotSpecified)
            {
                return true;
            }
            else if (account.DebitBalance != 0)
            {
                return account.Kind == NonTaxAccountsTypes.Costs;
            }
            else if (account.CreditBalance != 0)
            {
                return account.Kind == NonTaxAccountsTypes.Profits;
            }
            else
            {
                return account.Kind == NonTaxAccountsTypes.NotSpecified;
            }
        }

        /// <summary>
        /// SaveTelemetry runs first and swallows its own errors, so the repository update still
        /// happens.
        /// </summary>
        public void SaveNonTaxAccounts(IList<NonTaxAccountDTO> accounts, short yearId)
        {
            SaveTelemetry();
            NonTaxAccountsSettings settings = new NonTaxAccountsSettings()
            {
                Accounts = new List<NonTaxAccountDTO>()
            };
            // Only Account and Kind are copied into fresh objects. Balances and validation flags
            // are not passed to the repository.
            accounts.ToList().ForEach(x => settings.Accounts.Add(new NonTaxAccountDTO()
            {
                Account = x.Account,
                Kind = x.Kind
            }));
            nonTaxAccountsRepository.UpdateAccountsMainSettings(settings, yearId);
        }

        /// <summary>
        /// Any exception from the telemetry call is logged at low priority and not rethrown.
        /// </summary>
        private void SaveTelemetry()
        {
            try
            {
                _telemetryService.TrackLimitedQuantityPageView("Deklaracje - ustawienia - konta niepodatkowe - zapis",
                                                                 MeasureNoCode.NonTaxMainSettingsSaveEvent, null, null);
            }
            catch (Exception ex)
            {
                _loggerFacade.Log(ex.ToString(), Category.Exception, Priority.Low);
            }
        }
    }
}
