/*
 * Reads main non-tax accounts for a year and period date. The user id and three flags decide
 * whether buffer and financial-result data are included, and which period order applies. It also
 * saves the accounts' main settings.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface INonTaxAccountsRepository
    {
        IEnumerable<NonTaxAccountDTO> ReadMainAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, DateTime periodDate, int userId);
        void UpdateAccountsMainSettings(NonTaxAccountsSettings settings, short yearId);
    }
}
