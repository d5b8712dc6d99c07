/*
 * GetAccountsWithBranches has the same signature as the one in IAccountsPlanRepository. Each
 * writing method returns account ids paired with the three marker values KR1, KR2 and PD.
 */
using System.Collections.Generic;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>JPK_KR account markers: copy to branches, inherit to analytics, save.</summary>
    public interface IAccountsMarkersService
    {
        List<AccountWithArrangementsDTO> GetAccountsWithBranches(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId);
        /// <summary>
        /// Returns a ValidationResult, while the method below returns nothing. Callers can
        /// therefore either inspect the result or only run the check.
        /// </summary>
        ValidationResult CanCopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy);
        void ValidateCanCopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy);
        /// <summary>
        /// Takes the balance and profit-and-loss arrangement ids that select the branches the
        /// markers are copied to.
        /// </summary>
        List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> CopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy, int balanceArrangementId, int profitAndLossArrangementId);
        bool CanAutoInheritToAnalyticalAccounts(string position);
        /// <summary>
        /// The markers arrive as one tuple. skipPositionValidation lets a caller bypass the
        /// position check that CanAutoInheritToAnalyticalAccounts offers separately.
        /// </summary>
        List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> AutoInheritToAnalyticalAccounts(IList<AccountMarkersOperationDTO> accountsToInherit, int balanceArrangementId, int profitAndLossArrangementId, (string MarkerKR1, string MarkerKR2, string MarkerPD) markers, bool skipPositionValidation);
        /// <summary>
        /// Writes the same three marker values to every listed account of the year.
        /// </summary>
        List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> SaveAccountsMarkers(IList<int> accountsIds, short yearId, string markerKR1, string markerKR2, string markerPD);
    }
}
