/*
 * Copies, inherits and saves JPK KR1/KR2/PD markers for accounts in a chart of accounts and for
 * the analytical accounts branching from them. Every write path follows the same steps. It reduces
 * the chosen accounts to branch roots, then loads each root together with its branch from the
 * accounts plan repository. It builds one marker record per account and splits the records into
 * updates (a marker already exists) and inserts. Both batches are written inside a
 * TransactionScope that commits only when Complete is reached. The two repositories are injected
 * and shared by all methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.Common.Interfaces.Validation;
using System.Transactions;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Obsługa znaczników kont
    /// </summary>
    public class AccountsMarkersService : IAccountsMarkersService
    {

        #region KONSTRUKTORY

        public AccountsMarkersService(
            IAccountsPlanRepository accountsPlanRepository,
            IGenericRepository<AccountMarkersDTO> accountMarkersRepository
            )
        {
            _accountMarkersRepository = accountMarkersRepository;
            _accountsPlanRepository = accountsPlanRepository;
        }

        #endregion


        #region PUBLIC

        /// <summary>
        /// Passes straight through to the repository; the result holds each requested account plus
        /// its branch, with the positions of the given balance and profit-and-loss arrangements.
        /// </summary>
        public List<AccountWithArrangementsDTO> GetAccountsWithBranches(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId)
        {
            return _accountsPlanRepository.GetAccountsWithBranches(accountsIds, yearId, balanceArrangementId, profitAndLossArrangementId);
        }

        /// <summary>
        /// Checks run in order. Missing input and incomplete account data return at once with a
        /// single error. Mixed years and the absence of any KR marker are both collected, so one
        /// call can report two errors. For example, two accounts from years 5 and 6, neither with
        /// KR1 or KR2, yield both of the last two messages.
        /// </summary>
        public ValidationResult CanCopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy)
        {
            ValidationResult validation = new ValidationResult();

            if (accountsToCopy == null || accountsToCopy.Count == 0)
            {
                validation.Errors.Add("Nie wybrano kont.");
                return validation;
            }

            if (accountsToCopy.Any(d => d.AccountId <= 0 || string.IsNullOrEmpty(d.Account)))
            {
                validation.Errors.Add("Brak danych konta.");
                return validation;
            }

            // The first account's year is the reference; every other account must match it.
            int yearId = accountsToCopy[0].YearId;
            if (accountsToCopy.Any(d => d.YearId != yearId))
            {
                validation.Errors.Add("Wybrano konta z różnych lat obrachunkowych.");
            }

            // Passes when at least one account has KR1 or KR2; accounts without either are dropped
            // later by the copy method.
            if (!accountsToCopy.Any(d => !string.IsNullOrEmpty(d.JpkMarkerKR1) || !string.IsNullOrEmpty(d.JpkMarkerKR2)))
            {
                validation.Errors.Add("Nie wybrano kont posiadających znacznik KR.");
            }

            return validation;
        }

        /// <summary>
        /// Turns the result of CanCopyMarkersKRToAccountsInBranches into an ArgumentException whose
        /// message joins all errors with newlines.
        /// </summary>
        public void ValidateCanCopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy)
        {
            ValidationResult validation = CanCopyMarkersKRToAccountsInBranches(accountsToCopy);

            if (validation?.HasErrors == true)
            {
                throw new ArgumentException(string.Join(Environment.NewLine, validation.Errors));
            }
        }

        /// <summary>
        /// Copies each root's KR1 and KR2 onto every account in its branch. PD, the note and the
        /// important-note flag are kept from each account. The returned tuples accumulate across
        /// all roots.
        /// </summary>
        public List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> CopyMarkersKRToAccountsInBranches(IList<AccountMarkersOperationDTO> accountsToCopy, int balanceArrangementId, int profitAndLossArrangementId)
        {
            ValidateCanCopyMarkersKRToAccountsInBranches(accountsToCopy);

            // Accounts without KR markers are removed before roots are chosen, so a marker-less
            // parent does not suppress its marked children as roots.
            accountsToCopy = accountsToCopy.Where(d => !string.IsNullOrEmpty(d.JpkMarkerKR1) || !string.IsNullOrEmpty(d.JpkMarkerKR2)).ToList();
            List<AccountMarkersOperationDTO> accountsBranchesRoots = SelectAccountsBranchesRoots(accountsToCopy);

            List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> result = new List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)>();

            foreach (AccountMarkersOperationDTO account in accountsBranchesRoots)
            {
                // Each root gets its own transaction, so roots processed before a failing one stay
                // committed.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
                {
                    List<AccountWithArrangementsDTO> accounts = GetAccountsWithBranches(new List<int>() { account.AccountId }, account.YearId, balanceArrangementId, profitAndLossArrangementId);

                    if (accounts == null || accounts.Count == 0)
                    {
                        // Leaving the using block without Complete rolls the empty scope back;
                        // nothing was written for this root.
                        continue;
                    }

                    List<AccountMarkersDTO> markersToInsert = new List<AccountMarkersDTO>();
                    List<AccountMarkersDTO> markersToUpdate = new List<AccountMarkersDTO>();

                    foreach (var currentAccount in accounts)
                    {
                        AccountMarkersDTO currentMarker = new AccountMarkersDTO
                        {
                            AccountId = currentAccount.AccountId,
                            YearId = currentAccount.YearId,
                            JpkMarkerKR1 = account.JpkMarkerKR1,
                            JpkMarkerKR2 = account.JpkMarkerKR2,
                            JpkMarkerPD = currentAccount.JpkMarkerPD,
                            IsImportantNote = currentAccount.IsImportantNote == true,
                            Note = currentAccount.Note
                        };

                        if (currentAccount.MarkersExist)
                        {
                            markersToUpdate.Add(currentMarker);
                        }
                        else
                        {
                            markersToInsert.Add(currentMarker);
                        }

                        result.Add((currentMarker.AccountId, currentMarker.JpkMarkerKR1, currentMarker.JpkMarkerKR2, currentMarker.JpkMarkerPD));
                    }

                    if (markersToUpdate.Count > 0)
                    {
                        _accountMarkersRepository.Update(markersToUpdate);
                    }

                    if (markersToInsert.Count > 0)
                    {
                        _accountMarkersRepository.Create(markersToInsert);
                    }

                    scope.Complete();
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the shallowest selected accounts whose branches cover the rest. Every account at
        /// the minimum level is kept. At each deeper level, an account is kept only if no already
        /// kept account's number is a prefix of its number. For example, from 201 (level 1), 201-1
        /// and 202-5 (level 2), the roots are 201 and 202-5. Accounts on the same level are never
        /// compared with each other, because ToList runs before AddRange. Min throws on an empty
        /// list, so callers must pass at least one account.
        /// </summary>
        private static List<AccountMarkersOperationDTO> SelectAccountsBranchesRoots(IList<AccountMarkersOperationDTO> accountsToCopy)
        {
            List<AccountMarkersOperationDTO> accountsBranchesRoots = new List<AccountMarkersOperationDTO>();
            int minLevel = accountsToCopy.Min(r => r.Level);
            int maxLevel = accountsToCopy.Max(r => r.Level);

            //Najwyższy poziom
            accountsBranchesRoots.AddRange(accountsToCopy.Where(r => r.Level == minLevel));

            //Pozostałe poziomy
            for (int level = minLevel + 1; level <= maxLevel; level++)
            {
                //Wybiera te konta z niższych poziomów, których analogi syntetyczne nie zostały wybrane
                var foundAccounts = accountsToCopy.Where(r => r.Level == level && !accountsBranchesRoots.Exists(rc => r.Account.StartsWith(rc.Account)))
                                                  .ToList();

                accountsBranchesRoots.AddRange(foundAccounts);
            }

            return accountsBranchesRoots;
        }

        /// <summary>
        /// Only concrete positions count here; CanAutoInheritToAnalyticalAccounts filters out empty
        /// values and the four level and definition placeholders. For example, the positions A.I
        /// and a lower-level placeholder pass, while A.I and A.II throw.
        /// </summary>
        private void ValidatePositionOfAccountsForAutoInherit(List<AccountWithArrangementsDTO> accountsForAutoInherit)
        {
            var kr1Positions = accountsForAutoInherit.Select(a => a.Position1Description).Where(CanAutoInheritToAnalyticalAccounts);
            var kr2Positions = accountsForAutoInherit.Select(a => a.Position2Description).Where(CanAutoInheritToAnalyticalAccounts);

            if (kr1Positions.Distinct().Count() > 1 || kr2Positions.Distinct().Count() > 1)
            {
                throw new ArgumentException("Błąd automatycznego kopiowania znaczników. Znaleziono konta przypisane do różnych pozycji w układzie.");
            }
        }

        /// <summary>
        /// Sprawdza czy dla danej pozycji możliwe jest dziedziczenie znaczników do kont analitycznych.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool CanAutoInheritToAnalyticalAccounts(string position)
        {
            // True only for a non-empty description that differs from each of the four placeholder
            // constants.
            return
                !string.IsNullOrEmpty(position) &&
                position != NoDefinition &&
                position != FromTheSyntheticLevel &&
                position != FromALowerLevel &&
                position != FromAHigherLevel;
        }

        /// <summary>
        /// Applies one marker set to the roots of accountsToInherit and to their branches, in a
        /// single transaction. Each marker follows the same rule: an empty string clears it, null
        /// keeps the account's current value, and anything else overwrites it. For example, markers
        /// ("", null, "X") on an account holding (K1, K2, P) give (null, K2, X). The input must not
        /// be empty, since root selection and element 0 both need an account.
        /// </summary>
        public List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> AutoInheritToAnalyticalAccounts(IList<AccountMarkersOperationDTO> accountsToInherit, int balanceArrangementId, int profitAndLossArrangementId, (string MarkerKR1, string MarkerKR2, string MarkerPD) markers, bool skipPositionValidation)
        {
            List<AccountMarkersOperationDTO> accountsBranchesRoots = SelectAccountsBranchesRoots(accountsToInherit);

            // The year is taken from the first root only.
            short yearId = accountsBranchesRoots[0].YearId;
            var accountsIds = accountsBranchesRoots.Select(r => r.AccountId).ToList();

            // Returns the branches after removing the subtrees of starred accounts, described at
            // GetAccountsForAutoInherit.
            List<AccountWithArrangementsDTO> accountsForAutoInherit = GetAccountsForAutoInherit(accountsIds, yearId, balanceArrangementId, profitAndLossArrangementId);

            // Skipping validation lets the write proceed even when the loaded accounts map to
            // several distinct positions.
            if (!skipPositionValidation)
            {
                ValidatePositionOfAccountsForAutoInherit(accountsForAutoInherit);
            }

            List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> result = new List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)>();

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
            {
                List<AccountMarkersDTO> markersToInsert = new List<AccountMarkersDTO>();
                List<AccountMarkersDTO> markersToUpdate = new List<AccountMarkersDTO>();

                foreach (var account in accountsForAutoInherit)
                {
                    AccountMarkersDTO currentMarker = new AccountMarkersDTO
                    {
                        AccountId = account.AccountId,
                        YearId = account.YearId,
                        JpkMarkerKR1 = markers.MarkerKR1 == string.Empty ? null : markers.MarkerKR1 ?? account.JpkMarkerKR1,
                        JpkMarkerKR2 = markers.MarkerKR2 == string.Empty ? null : markers.MarkerKR2 ?? account.JpkMarkerKR2,
                        JpkMarkerPD = markers.MarkerPD == string.Empty ? null : markers.MarkerPD ?? account.JpkMarkerPD,
                        IsImportantNote = account.IsImportantNote == true,
                        Note = account.Note,
                        Inherited = !accountsIds.Contains(account.AccountId)
                    };

                    if (account.MarkersExist)
                    {
                        markersToUpdate.Add(currentMarker);
                    }
                    else
                    {
                        markersToInsert.Add(currentMarker);
                    }

                    result.Add((currentMarker.AccountId, currentMarker.JpkMarkerKR1, currentMarker.JpkMarkerKR2, currentMarker.JpkMarkerPD));
                }

                if (markersToUpdate.Count > 0)
                {
                    _accountMarkersRepository.Update(markersToUpdate);
                }

                if (markersToInsert.Count > 0)
                {
                    _accountMarkersRepository.Create(markersToInsert);
                }

                scope.Complete();
            }
            return result;
        }

        /// <summary>
        /// Loads the roots' branches, then drops every subtree headed by a starred
        /// (AccountIncluding) account that is not one of the roots. A starred root itself keeps its
        /// whole branch.
        /// </summary>
        private List<AccountWithArrangementsDTO> GetAccountsForAutoInherit(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId)
        {
            List<AccountWithArrangementsDTO> accounts = _accountsPlanRepository.GetAccountsWithBranches(accountsIds, yearId, balanceArrangementId, profitAndLossArrangementId);
            List<AccountWithArrangementsDTO> accountsWithStar = GetAccountsWithStar(accounts)?.ToList() ?? new List<AccountWithArrangementsDTO>();

            if (!accountsWithStar.Any())
            {
                return accounts;
            }
            List<AccountWithArrangementsDTO> toExcludeNodes = accountsWithStar.Where(account => !accountsIds.Contains(account.AccountId)).ToList();
            
            if (!toExcludeNodes.Any())
            {
                return accounts;
            }

            // An excluded node matches on Level0 exactly, and zero in any deeper level is a
            // wildcard. For example, an excluded node with levels 2,1,0,0,0,0 removes itself and
            // every account under 2-1, such as 2,1,3,0,0,0, but leaves 2,2,0,0,0,0.
            return accounts.Where(account => 
                !toExcludeNodes.Exists(excluded => 
                    (excluded.Level0 == account.Level0) 
                    && (excluded.Level1 == account.Level1 || excluded.Level1 == 0) 
                    && (excluded.Level2 == account.Level2 || excluded.Level2 == 0) 
                    && (excluded.Level3 == account.Level3 || excluded.Level3 == 0)
                    && (excluded.Level4 == account.Level4 || excluded.Level4 == 0)
                    && (excluded.Level5 == account.Level5 || excluded.Level5 == 0)
                )
            ).ToList();
        }

        private IEnumerable<AccountWithArrangementsDTO> GetAccountsWithStar(IList<AccountWithArrangementsDTO> accounts)
        {
            // RemarksFlags is cast to RemarkType, and the test checks only the AccountIncluding
            // bit, so other bits set alongside it do not matter.
            return accounts.Where(account => ((RemarkType)account.RemarksFlags).HasFlag(RemarkType.AccountIncluding));
        }

        /// <summary>
        /// Sets the same markers on each listed account for one year, using the empty-clears,
        /// null-keeps rule. It returns the resulting markers sorted by account id, after reading
        /// them back to confirm the write.
        /// </summary>
        public List<(int AccountId, string MarkerKR1, string MarkerKR2, string MarkerPD)> SaveAccountsMarkers(IList<int> accountsIds, short yearId, string markerKR1, string markerKR2, string markerPD)
        {
            if (accountsIds == null)
            {
                throw new ArgumentNullException(nameof(accountsIds));
            }

            if (accountsIds.Count == 0)
            {
                throw new ArgumentException("Nie przekazano identyfikatorów kont.", nameof(accountsIds));
            }

            // This read of the existing markers happens before the transaction scope is opened.
            List<AccountMarkersDTO> updatedMarkers = _accountMarkersRepository.Read(m => m.YearId == yearId && accountsIds.Contains(m.AccountId), q => q.OrderBy(d => d.AccountId)).ToList();

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
            {
                var forInsert = new List<AccountMarkersDTO>();
                var forUpdate = new List<AccountMarkersDTO>();

                foreach (var accountId in accountsIds)
                {
                    // A new marker is added to updatedMarkers, so a repeated id later finds that
                    // object instead of creating a second record.
                    var marker = updatedMarkers.Find(d => d.AccountId == accountId);
                    bool exist = marker != null;
                    marker = marker ?? new AccountMarkersDTO();
                    marker.YearId = yearId;
                    marker.AccountId = accountId;
                    marker.JpkMarkerKR1 = markerKR1 == string.Empty ? null : markerKR1 ?? marker.JpkMarkerKR1;
                    marker.JpkMarkerKR2 = markerKR2 == string.Empty ? null : markerKR2 ?? marker.JpkMarkerKR2;
                    marker.JpkMarkerPD = markerPD == string.Empty ? null : markerPD ?? marker.JpkMarkerPD;

                    if (exist)
                    {
                        forUpdate.Add(marker);
                    }
                    else
                    {
                        forInsert.Add(marker);
                        updatedMarkers.Add(marker);
                    }
                }

                if (forUpdate.Count > 0)
                {
                    // A repeated id whose marker already exists puts the same object into
                    // forUpdate twice; Distinct collapses it.
                    _accountMarkersRepository.Update(forUpdate.Distinct().ToList());
                }
                if (forInsert.Count > 0)
                {
                    _accountMarkersRepository.Create(forInsert.Distinct().ToList());
                }

                // Sorting matches the ORDER BY of the verification read, so the two sequences are
                // compared position by position.
                updatedMarkers = updatedMarkers.OrderBy(d => d.AccountId).ToList();

                // The stored rows are compared with the expected ones using the DTO's own
                // equality. On a mismatch the exception leaves the scope without Complete, so the
                // whole save rolls back.
                if (!_accountMarkersRepository.Read(m => m.YearId == yearId && accountsIds.Contains(m.AccountId), q => q.OrderBy(d => d.AccountId)).ToList().SequenceEqual(updatedMarkers))
                {
                    throw new InvalidOperationException("Znaczniki nie zostały poprawnie zapisane!");
                }

                scope.Complete();
            }

            return updatedMarkers.Select(x => (x.AccountId, x.JpkMarkerKR1, x.JpkMarkerKR2, x.JpkMarkerPD)).ToList();
        }

        #endregion PUBLIC

        #region PRIVATE

        /// <summary>
        /// Bit flags stored in an account's RemarksFlags; in this class only AccountIncluding is
        /// tested, when picking starred accounts.
        /// </summary>
        [Flags]
        public enum RemarkType
        {
            /// <summary>
            /// Konto nie wymaga korekty znaczników
            /// </summary>
            None = 0,

            /// <summary>
            /// Pozycje w RZIS/BIL dla danego konta są niezdefiniowane.
            /// </summary>
            NoPositionDefinition = 0b1,

            /// <summary>
            /// Pozycje RZIS/BIL zawierają dziedziczenie KR1/KR2 przez klasę analityczną (*)
            /// </summary>
            AccountIncluding = 0b10
        }

        /// <summary>
        /// Supplies the branch lookup used by the copy and inherit paths.
        /// </summary>
        private readonly IAccountsPlanRepository _accountsPlanRepository;
        /// <summary>
        /// Reads, updates and creates the marker records; all three write paths use it.
        /// </summary>
        private readonly IGenericRepository<AccountMarkersDTO> _accountMarkersRepository;
        /// <summary>
        /// The four constants are position descriptions that name no concrete position, so they
        /// never block or count toward auto-inheritance.
        /// </summary>
        private const string NoDefinition = "brak definicji pozycji";
        private const string FromTheSyntheticLevel = "wchodzi z poziomu syntetyki";
        private const string FromALowerLevel = "wchodzi z niższego poziomu";
        private const string FromAHigherLevel = "wchodzi z wyższego poziomu";

        #endregion PRIVATE
    }
}
