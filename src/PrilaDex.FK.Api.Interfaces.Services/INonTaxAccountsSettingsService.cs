/*
 * Contract for a financial year's non-tax accounts: load them for a period date and user, with
 * buffer and financial results optional, then summarise, validate and save a list.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface INonTaxAccountsSettingsService
    {
        List<NonTaxAccountDTO> GetNonTaxAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, DateTime periodDate, int userId);
        NonTaxAccountsSummaryDTO CalculateSummaries(IList<NonTaxAccountDTO> accounts);
        void ValidateNonTaxAccounts(IList<NonTaxAccountDTO> accounts);
        void SaveNonTaxAccounts(IList<NonTaxAccountDTO> accounts, short yearId);
    }
}
