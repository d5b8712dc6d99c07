/*
 * Holds one ledger account and raises change notifications through BasePropertyChanged.
 * ConfigModel uses it for storage, transfer-opposite and rate-difference accounts. Setting Account
 * splits the string on '-' into the numeric Synt and Pos1–Pos5 parts. ElementId decides whether
 * the account counts as saved.
 */
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using System;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    /// <summary>
    /// Wspólny model konta dla magazynu bieżącego i transferowego
    /// </summary>

    public class AccountModel : BasePropertyChanged
    {
        private int elementId;
        private bool isNew;
        /// <summary>
        /// Id elementu - data based
        /// </summary>
        public int ElementId
        {
            get
            {
                return elementId;
            }
            // IsSaved is announced on every assignment, even when the id is unchanged, because it
            // is computed from ElementId and has no setter of its own.
            set
            {
                if (value != elementId)
                {
                    elementId = value;
                    OnPropertyChanged(nameof(ElementId));
                }
                OnPropertyChanged(nameof(IsSaved));
            }
        }

        /// <summary>
        /// An id above zero marks a stored record; 0 and negative ids count as not saved.
        /// </summary>
        public bool IsSaved => ElementId > 0;


        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                if (value != isNew)
                {
                    isNew = value;
                    OnPropertyChanged(nameof(IsNew));
                }
            }
        }

        /// <summary>
        /// Identyfikator rekordu - aktywuje framework
        /// </summary>
        public string Guid { get; set; }
        public string Name { get; set; }
        //konto magazynu
        private string account;
        /// <summary>
        /// Only a changed value re-parses the segments and notifies. SetItems runs before the
        /// notification, so a listener that reads Synt or Pos1–Pos5 already sees the new parts.
        /// </summary>
        public string Account {
            get
            {
                return account;
            }
            set
            {
                if (value != account)
                {
                    account = value;
                    SetItems(account);
                    OnPropertyChanged(nameof(Account));
                }
            }
        }
        public int YearId { get; set; }
        /// <summary>
        /// Synt and Pos1–Pos5 are set only by SetItems and raise no change notification of their
        /// own.
        /// </summary>
        public int Synt { get; private set; }

        public int Pos1 { get; private set; }
        public int Pos2 { get; private set; }
        public int Pos3 { get; private set; }
        public int Pos4 { get; private set; }
        public int Pos5 { get; private set; }

        /// <summary>
        /// Splits on '-' and drops empty segments, so "401-2-15" gives Synt 401, Pos1 2 and Pos2
        /// 15, and "401--2" gives Pos1 2. A segment that is missing or not an integer leaves its
        /// property at its previous value, and segments after the sixth are ignored.
        /// </summary>
        private void SetItems(string account)
        {
            var pos = account.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            int tempType = 0;
            if (pos.Length >= 1 && int.TryParse(pos[0].ToString(), out tempType))
            {
                Synt = tempType;
            }
            if (pos.Length >= 2 && int.TryParse(pos[1].ToString(), out tempType))
            {
                Pos1 = tempType;
            }
            if (pos.Length >= 3 && int.TryParse(pos[2].ToString(), out tempType))
            {
                Pos2 = tempType;
            }
            if (pos.Length >= 4 && int.TryParse(pos[3].ToString(), out tempType))
            {
                Pos3 = tempType;
            }
            if (pos.Length >= 5 && int.TryParse(pos[4].ToString(), out tempType))
            {
                Pos4 = tempType;
            }
            if (pos.Length >= 6 && int.TryParse(pos[5].ToString(), out tempType))
            {
                Pos5 = tempType;
            }
        }

        /// <summary>
        /// isNew already defaults to false, so this assignment changes nothing and raises no
        /// notification.
        /// </summary>
        public AccountModel()
        {
            IsNew = false;
        }
    }
}
