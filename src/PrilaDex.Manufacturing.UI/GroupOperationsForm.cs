/*
 * Shows a set of operations in one editable grid bound to a unit of work supplied by the caller,
 * and either commits or discards all the edits together. The constructor copies the operations
 * into a list and builds the grid and a bottom button panel. Subclasses add their columns through
 * AddColumn and Lookup. Save closes the open cell editor, runs the validation delegate on every
 * row, and commits only when no row reports a message. Closing the window with any result other
 * than OK drops the pending changes in the unit of work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// What the two group-operation windows share (frmGroupReceiptOperaions, frmGroupOrderOperaions):
    /// the operations of the documents chosen in a list, one grid for all, edited in the list's unit
    /// of work; "Zapisz" checks every row (the row's own validation) and saves, "Anuluj" drops the
    /// changes.
    /// </summary>
    public abstract class GroupOperationsForm<TOperation> : XtraForm where TOperation : XPBaseObject
    {
        /// <summary>
        /// Returns a message for an invalid row, or null or empty when the row passes. Save joins
        /// all the non-empty messages into one warning.
        /// </summary>
        private readonly Func<TOperation, string> validate;
        protected readonly GridView view = new GridView();

        protected GroupOperationsForm(string caption, IEnumerable<TOperation> operations, UnitOfWork uow, Func<TOperation, string> validate)
        {
            UnitOfWork = uow;
            // The sequence is copied once with ToList, so later changes to the caller's sequence
            // do not reach the grid. An empty sequence gives an empty grid.
            Operations = operations.ToList();
            this.validate = validate;
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(1000, 560);
            var grid = new GridControl { Dock = DockStyle.Fill, MainView = view };
            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
            // The buttons are placed from the right edge of the 1000-pixel client area: Zapisz at
            // x = 800 and Anuluj at x = 900. Both are anchored right, so they follow the edge when
            // the window is resized.
            var save = new SimpleButton { Text = "Zapisz", Size = new Size(90, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 200, 7) };
            var cancel = new SimpleButton { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new Size(90, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 100, 7) };
            save.Click += (s, e) => Save();
            buttons.Controls.Add(save);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            // Any close without OK, including Anuluj and the title-bar close, discards the pending
            // edits held by the shared unit of work.
            FormClosed += (s, e) => { if (DialogResult != DialogResult.OK) UnitOfWork.DropChanges(); };
            // The grid is bound on Load. By then any columns a subclass adds in its own
            // constructor, which runs after this one, are already in place.
            Load += (s, e) => grid.DataSource = Operations;
        }

        public UnitOfWork UnitOfWork { get; }

        /// <summary>The operations shown, in document order.</summary>
        public List<TOperation> Operations { get; }

        /// <summary>
        /// AddField binds the column to the named property. With readOnly set, only this column
        /// loses editing. A given edit replaces the column's cell editor.
        /// </summary>
        protected GridColumn AddColumn(string fieldName, string caption, bool readOnly = false, RepositoryItem edit = null)
        {
            var column = view.Columns.AddField(fieldName);
            column.Caption = caption;
            column.Visible = true;
            column.OptionsColumn.AllowEdit = !readOnly;
            if (edit != null) column.ColumnEdit = edit;
            return column;
        }

        /// <summary>
        /// Lists every T from the same unit of work, so any chosen value is an object of the
        /// session the operations live in.
        /// </summary>
        protected RepositoryItemLookUpEdit Lookup<T>(string displayMember) where T : class =>
            new RepositoryItemLookUpEdit { DataSource = new XPCollection<T>(UnitOfWork), ValueMember = Resources.Methods.This, DisplayMember = displayMember };

        private void Save()
        {
            // Pushes the value of the cell being edited into its row. Without this, the last edit
            // would escape validation.
            view.CloseEditor();
            // Every row is validated before anything is shown, so all the problems appear in one
            // message rather than one per click.
            var errors = Operations.Select(validate).Where(m => !string.IsNullOrEmpty(m)).ToList();
            if (errors.Count > 0)
            {
                XtraMessageBox.Show(string.Join(Environment.NewLine, errors), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // If the commit throws, DialogResult stays unset and the window stays open with
                // the edits still pending, so the user can correct them and save again.
                UnitOfWork.CommitChanges();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
