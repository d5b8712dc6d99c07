/*
 * Gets accounts with their branches for given account ids and year, under the given balance and
 * profit-and-loss arrangements.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IAccountsPlanRepository
    {
        List<AccountWithArrangementsDTO> GetAccountsWithBranches(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId);
    }
}
