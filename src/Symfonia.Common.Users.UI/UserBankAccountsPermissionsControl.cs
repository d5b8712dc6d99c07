/*
 * Lists every element of the configured kinds with a check box that shows whether one user may use
 * it, and writes changed check boxes back as rows of SSCommon.STUserElementRights. ReadRows
 * rebuilds the bound list from the database and keeps each row's read state in Stored beside the
 * edited Granted. HasChanges, SaveRows and RestoreRows compare or copy these two flags, so only
 * toggled rows are written. EnsureTable creates the table on first use, before any read or write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.UI.Controls;

namespace Symfonia.Common.Users.UI
{
    /// <summary>
    /// The rights of one user to the elements (the company's bank accounts) of the element kinds in
    /// <see cref="ElementsKinds"/>: a row for each element with a check box for the right. Rights are kept in
    /// SSCommon.STUserElementRights, one row for each element the user may use.
    /// </summary>
    public class UserBankAccountsPermissionsControl : SdcListControl
    {
        /// <summary>
        /// Bound to the grid once, in the constructor; reading, saving and restoring change this
        /// list in place instead of replacing it, so the binding stays valid.
        /// </summary>
        readonly BindingList<ElementRight> rows = new BindingList<ElementRight>();
        IIdentifier userId;

        public UserBankAccountsPermissionsControl()
        {
            // Granted is the only editable column; the three text columns added below are set
            // read-only.
            var granted = View.Columns.AddField(nameof(ElementRight.Granted));
            granted.Caption = "Dostęp";
            granted.ColumnEdit = new RepositoryItemCheckEdit();
            granted.Width = 50;
            granted.Visible = true;
            foreach (var (field, title) in new[] { (nameof(ElementRight.Shortcut), "Symbol"), (nameof(ElementRight.Title), "Nazwa"), (nameof(ElementRight.AccountNo), "Numer rachunku") })
            {
                var column = View.Columns.AddField(field);
                column.Caption = title;
                column.OptionsColumn.AllowEdit = false;
                column.Visible = true;
            }
            Grid.DataSource = rows;
        }

        /// <summary>The element kinds (dictionaries) whose elements are listed.</summary>
        public List<IIdentifier> ElementsKinds { get; } = new List<IIdentifier>();

        /// <summary>The user whose rights are shown; with none the list is empty.</summary>
        public IIdentifier UserID
        {
            get => userId;
            set
            {
                userId = value;
                // Setting a user does not read rows; the list changes only when the user is set to
                // null here or when ReadRows runs.
                if (value == null) rows.Clear();
            }
        }

        protected override IResult ReadRows(object parameter)
        {
            var result = new CResult("UserBankAccountsPermissionsControl.ReadData");
            // Change events are off while the list is rebuilt, so the grid does not react to each
            // added row; finally turns them back on and ResetBindings refreshes the grid once,
            // even after an error.
            rows.RaiseListChangedEvents = false;
            rows.Clear();
            try
            {
                if (userId == null) return result;
                EnsureTable();
                // The user's stored rights as a set of element ids; an element starts checked when
                // its id is in the set. Example: rows for elements 3 and 7 give those two rows
                // Granted and Stored true and every other row false.
                var granted = new HashSet<int>(DALSql.Query("SELECT ElementId FROM SSCommon.STUserElementRights WHERE UserId = @p0", r => r.GetInt32(0), userId.IntId));
                foreach (var kind in ElementsKinds)
                {
                    // An error from one kind stops the read there; rows of the kinds already read
                    // stay in the list.
                    if (result.Check(FElements.GetElements(kind, out DREnumerable<CElement> elements)).Error) return result;
                    foreach (var element in elements)
                    {
                        bool has = granted.Contains(element.ElementId);
                        rows.Add(new ElementRight { ElementId = element.ElementId, Shortcut = element.Shortcut, Title = element.Title, AccountNo = element.AccountNo, Granted = has, Stored = has });
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            finally
            {
                rows.RaiseListChangedEvents = true;
                rows.ResetBindings();
            }
            return result;
        }

        /// <summary>
        /// The list counts as changed when any row's check box differs from what was read or last
        /// saved.
        /// </summary>
        protected override bool HasChanges() => rows.Any(r => r.Granted != r.Stored);

        protected override IResult SaveRows()
        {
            var result = new CResult("UserBankAccountsPermissionsControl.SaveChanges");
            if (userId == null) return result;
            try
            {
                EnsureTable();
                foreach (var row in rows.Where(r => r.Granted != r.Stored))
                {
                    // Granting inserts only when the pair is absent and withdrawing deletes it, so
                    // repeating either leaves exactly one row or none, as the table's primary key
                    // requires.
                    DALSql.Execute(row.Granted
                        ? "IF NOT EXISTS (SELECT 1 FROM SSCommon.STUserElementRights WHERE UserId = @p0 AND ElementId = @p1) INSERT INTO SSCommon.STUserElementRights (UserId, ElementId) VALUES (@p0, @p1)"
                        : "DELETE FROM SSCommon.STUserElementRights WHERE UserId = @p0 AND ElementId = @p1", userId.IntId, row.ElementId);
                    // Marks the row as saved right after its own statement; if a later row throws,
                    // the rows before it keep their new Stored state and are not written again.
                    row.Stored = row.Granted;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        protected override void RestoreRows()
        {
            // Drops edits by copying back the read or last saved state; nothing is written to the
            // database.
            foreach (var row in rows) row.Granted = row.Stored;
        }

        protected override void SetAllSelected(bool selected)
        {
            foreach (var row in rows) row.Granted = selected;
        }

        static void EnsureTable()
        {
            Schema.Ensure();
            DALSql.Ensure("Symfonia.Common.Users.UI.ElementRights",
                "IF OBJECT_ID('SSCommon.STUserElementRights') IS NULL CREATE TABLE SSCommon.STUserElementRights (UserId int NOT NULL, ElementId int NOT NULL, PRIMARY KEY (UserId, ElementId))");
        }

        /// <summary>One element with the user's right to it, as read (<see cref="Stored"/>) and as edited (<see cref="Granted"/>).</summary>
        public class ElementRight
        {
            public bool Granted { get; set; }
            public string Shortcut { get; set; }
            public string Title { get; set; }
            public string AccountNo { get; set; }
            internal int ElementId { get; set; }
            internal bool Stored { get; set; }
        }
    }
}
