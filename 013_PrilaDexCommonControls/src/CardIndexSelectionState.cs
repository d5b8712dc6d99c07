/*
 * Stores a grid's selection compactly by row id rather than by row. It keeps a default status that
 * applies to every row, plus a dictionary holding only the ids whose status differs from that
 * default. Select-all, clear and reverse therefore cost nothing per row, and selection counts come
 * from the dictionary size and the total row count. It can build a filter string or a sorted id
 * list from that state. Every mutating method becomes a no-op that returns false while the
 * internal Locker is held, and callers take the lock through the DoLocked helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Xpf.Core;

namespace PrilaDex.Common.Controls
{
    public class CardIndexSelectionState : IDisposable
    {
        public bool SelectFirstRowPolicy = false;

        public bool DefaultSelectionStatus { get; private set; }

        /// <summary>
        /// Given the invariant kept by ResetSelection(id, status), this count equals the number of
        /// rows whose status differs from DefaultSelectionStatus.
        /// </summary>
        public int InconsistentRowsCount { get { return SelectionStatus.Count; } }

        public SelectionType SelectionType
        {
            get
            {
                // For example, default true with no exceptions gives All, and default true with
                // ids 4 and 9 unselected gives Reverse.
                if (0 == InconsistentRowsCount)
                    return DefaultSelectionStatus ? SelectionType.All : SelectionType.None;
                else
                    return DefaultSelectionStatus ? SelectionType.Reverse : SelectionType.Simple;
            }
        }

        public int? CurrentRowId { get; set; }

        /// <summary>
        /// The copy gets its own dictionary, so later changes to either state do not affect the
        /// other. CurrentRowId and SelectFirstRowPolicy are not set on the copy.
        /// </summary>
        public CardIndexSelectionState Clone()
        {
            return new CardIndexSelectionState
            {
                SelectionStatus = new Dictionary<int, bool>(SelectionStatus),
                DefaultSelectionStatus = DefaultSelectionStatus
            };
        }

        public bool ResetSelection(bool status)
        {
            if (SelectionUpdateLocker.IsLocked)
                return false;
            // Setting a new default and dropping every exception selects or unselects all rows in
            // constant time.
            DefaultSelectionStatus = status;
            SelectionStatus.Clear();
            return true;
        }

        public bool ResetSelection(int id, bool status)
        {
            if (SelectionUpdateLocker.IsLocked)
                return false;
            // An id whose new status matches the default is removed rather than stored. This keeps
            // the dictionary holding only exceptions, which the counts and SelectionType rely on.
            if (DefaultSelectionStatus == status)
            {
                SelectionStatus.Remove(id);
            }
            else
            {
                SelectionStatus[id] = status;
            }
            return true;
        }

        public bool ReverseSelection()
        {
            if (SelectionUpdateLocker.IsLocked)
                return false;

            if (0 < SelectionStatus.Count)
            {
                var ns = new Dictionary<int, bool>();
                foreach (var kv in SelectionStatus)
                {
                    // Entries equal to the old default are dropped. Each kept entry is flipped to
                    // the old default, which still differs from the new one. For example, default
                    // false with {5:true} becomes default true with {5:false}, so row 5 alone is
                    // unselected.
                    if (DefaultSelectionStatus != kv.Value)
                        ns[kv.Key] = !kv.Value;
                }
                SelectionStatus = ns;
            }
            DefaultSelectionStatus = !DefaultSelectionStatus;
            return true;
        }

        public bool GetSelectionStatusById(int id)
        {
            bool status = false;
            if (SelectionStatus.TryGetValue(id, out status))
                return status;

            return DefaultSelectionStatus;
        }

        /// <summary>
        /// The size argument is the total row count. For example, default true, size 10 and 3
        /// exceptions give 7. If there are at least as many exceptions as rows, the result is
        /// clamped to 0.
        /// </summary>
        public int GetSelectedRowsCount(int size)
        {
            int ic = InconsistentRowsCount;
            int rc = 0;
            if (DefaultSelectionStatus)
            {
                rc = (ic < size) ? (size - ic) : 0;
            }
            else
            {
                rc = ic;
            }
            return rc;
        }

        public bool? GetAllRowsSelected(int size)
        {
            int c = GetSelectedRowsCount(size);
            // A count of 0 is tested first, so an empty grid reports false, not true. A partial
            // selection returns null for the indeterminate state.
            if (0 == c) return false;
            if (size == c) return true;
            return null;
        }

        public string GetSelectionFilter()
        {
            string filter = null;
            if (0 < InconsistentRowsCount)
            {
                List<int> ids = new List<int>();
                foreach (var kv in SelectionStatus)
                {
                    if (kv.Value != DefaultSelectionStatus) ids.Add(kv.Key);
                }

                // The filter uses ? as the column placeholder and names the exception ids. With
                // default false and one id 5 it gives "? = 5"; with default true it gives "? !=
                // 5". With no exceptions it returns null.
                if (1 == ids.Count)
                {
                    if (DefaultSelectionStatus)
                        filter = string.Format("? != {0}", ids[0]);
                    else
                        filter = string.Format("? = {0}", ids[0]);
                }
                else if (1 < ids.Count)
                {
                    // Ids are sorted so the same selection always produces the same string. For
                    // example, default false with ids 7 and 3 gives "? IN (3,7)".
                    ids.Sort();
                    StringBuilder str = new StringBuilder();
                    if (DefaultSelectionStatus)
                        str.Append("? NOT IN (");
                    else
                        str.Append("? IN (");

                    foreach (var id in ids)
                        str.Append(id).Append(',');
                    // This drops the trailing comma left by the loop before the closing
                    // parenthesis.
                    str.Length = str.Length - 1;
                    str.Append(")");
                    filter = str.ToString();
                }
            }
            return filter;
        }

        /// <summary>
        /// For None and Simple the ids come from the state alone. For Reverse and All the caller
        /// must pass the candidate ids, because the selected rows are not stored. Without them
        /// those cases return null, not an empty list.
        /// </summary>
        public List<int> GetSimpleSelection(IEnumerable<int> ids = null)
        {
            List<int> sel = null;
            switch (SelectionType)
            {
                case SelectionType.None:
                    sel = new List<int>();
                    break;
                case SelectionType.Simple:
                    sel = new List<int>(SelectionStatus.Where(it => it.Value != DefaultSelectionStatus).Select(it => it.Key));
                    break;
                case SelectionType.Reverse:
                    if (null != ids)
                        sel = new List<int>(ids.Where(id => GetSelectionStatusById(id)));
                    break;
                default:
                    if (null != ids)
                        sel = new List<int>(ids);
                    break;
            }
            if ((sel?.Count ?? 0) > 0) sel.Sort();
            return sel;
        }

        Dictionary<int, bool> SelectionStatus = new Dictionary<int, bool>();
        /// <summary>
        /// While this locker is held, ResetSelection and ReverseSelection return false without
        /// changing anything.
        /// </summary>
        Locker SelectionUpdateLocker = new Locker();
        public void DoLockedAction(System.Action action)
        {
            SelectionUpdateLocker.DoLockedAction(action);
        }
        public void DoLockedActionIfNotLocked(System.Action action)
        {
            SelectionUpdateLocker.DoLockedActionIfNotLocked(action);
        }
        public void DoIfNotLocked(System.Action action)
        {
            SelectionUpdateLocker.DoIfNotLocked(action);
        }

        private bool disposedValue_ = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue_)
            {
                if (disposing)
                {
                    SelectionStatus?.Clear();
                }
                // After disposal the dictionary and the locker are null, so any later call on this
                // state fails.
                SelectionStatus = null;
                SelectionUpdateLocker = null;
                disposedValue_ = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }    
}
