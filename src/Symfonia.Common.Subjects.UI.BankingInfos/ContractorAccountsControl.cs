using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Contractors;

namespace Symfonia.Common.Subjects.UI.BankingInfos
{
    /// <summary>
    /// The bank accounts of a contractor in a grid: number, bank, currency, description and which one is the
    /// main account. "Edytuj" enters the edit mode, in which accounts are added, changed and removed;
    /// CancelChanges goes back to the accounts last loaded or set.
    /// </summary>
    public class ContractorAccountsControl : UserControl
    {
        /// <summary>The accounts shown and the main one among them.</summary>
        public class AccountsControlData
        {
            public AccountsControlData() : this(null, null) { }

            public AccountsControlData(IAccount mainAccount, IAccount[] accounts)
            {
                Accounts = accounts ?? new IAccount[0];
                MainAccount = mainAccount;
            }

            public IAccount[] Accounts { get; }
            public IAccount MainAccount { get; }
        }

        private readonly DataGridView grid;
        private readonly Button btnEdit, btnAdd, btnRemove;
        private readonly bool readOnly;
        private AccountsControlData data = new AccountsControlData();
        private bool editable, changed, filling;

        /// <param name="editMode">whether the control starts in the edit mode</param>
        /// <param name="readOnly">whether the accounts can only be viewed</param>
        public ContractorAccountsControl(bool editMode, bool readOnly)
        {
            this.readOnly = readOnly;
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false
            };
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Main", HeaderText = "Główny", FillWeight = 15 });
            grid.Columns.Add("AccountNo", "Numer rachunku");
            grid.Columns.Add("BankName", "Bank");
            grid.Columns.Add("Currency", "Waluta");
            grid.Columns.Add("Description", "Opis");
            grid.Columns["AccountNo"].FillWeight = 60;
            grid.CellValueChanged += Grid_CellValueChanged;
            grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            btnEdit = new Button { Text = "Edytuj", AutoSize = true };
            btnAdd = new Button { Text = "Dodaj", AutoSize = true };
            btnRemove = new Button { Text = "Usuń", AutoSize = true };
            btnEdit.Click += (s, e) => Editable = true;
            btnAdd.Click += (s, e) =>
            {
                grid.Rows.Add(grid.Rows.Count == 0, string.Empty, string.Empty, string.Empty, string.Empty);
                MarkChanged();
            };
            btnRemove.Click += (s, e) =>
            {
                if (grid.CurrentRow == null)
                    return;
                grid.Rows.Remove(grid.CurrentRow);
                MarkChanged();
            };
            buttons.Controls.AddRange(new Control[] { btnEdit, btnAdd, btnRemove });

            Controls.Add(grid);
            Controls.Add(buttons);
            Editable = editMode && !readOnly;
        }

        /// <summary>Raised when an account is added, changed or removed.</summary>
        public event EventHandler AccounsListChanged;

        /// <summary>Whether the accounts were changed since they were loaded or set.</summary>
        public bool Changed => changed;

        /// <summary>Whether the control is in the edit mode.</summary>
        public bool Editable
        {
            get { return editable; }
            private set
            {
                editable = value && !readOnly;
                grid.ReadOnly = !editable;
                btnEdit.Enabled = !editable && !readOnly;
                btnAdd.Enabled = btnRemove.Enabled = editable;
            }
        }

        /// <summary>The accounts shown, setting them leaves no changes.</summary>
        public AccountsControlData ControlData
        {
            get { return data; }
            set
            {
                data = value ?? new AccountsControlData();
                Fill();
            }
        }

        /// <summary>The accounts as they stand in the grid (rows without a number are left out).</summary>
        public IEnumerable<IAccount> AccountsList => Rows().Select(r => r.Item1);

        /// <summary>The account marked main in the grid, else the first one.</summary>
        public IAccount MainAccount
        {
            get
            {
                var rows = Rows().ToList();
                return rows.Where(r => r.Item2).Select(r => r.Item1).FirstOrDefault() ?? rows.Select(r => r.Item1).FirstOrDefault();
            }
        }

        /// <summary>Reads the accounts of the contractor.</summary>
        public void LoadData(IIdentifier contractorId)
        {
            IContractor contractor;
            CResult.Verify(FContractors.GetContractor(contractorId, out contractor));
            IBankingInfo info = contractor?.BankingInfo;
            ControlData = info == null ? new AccountsControlData() : new AccountsControlData(info.MainAccount, info.Accounts);
        }

        /// <summary>Leaves the edit mode keeping the accounts as they stand.</summary>
        public void ExitEditMode()
        {
            grid.EndEdit();
            Editable = false;
        }

        /// <summary>Shows again the accounts last loaded or set and leaves the edit mode.</summary>
        public void CancelChanges()
        {
            grid.CancelEdit();
            Fill();
            Editable = false;
        }

        private void Fill()
        {
            filling = true;
            try
            {
                grid.Rows.Clear();
                foreach (IAccount account in data.Accounts)
                {
                    int i = grid.Rows.Add(IsMain(account), account.AccountNo, account.BankName, account.Currency, account.Description);
                    grid.Rows[i].Tag = account;
                }
                changed = false;
            }
            finally
            {
                filling = false;
            }
        }

        private bool IsMain(IAccount account)
        {
            IAccount main = data.MainAccount;
            if (main == null)
                return false;
            if (ReferenceEquals(main, account))
                return true;
            return main.Id != null && account.Id != null && main.Id.GuidId != Guid.Empty && main.Id.GuidId == account.Id.GuidId;
        }

        private IEnumerable<Tuple<IAccount, bool>> Rows()
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                string number = Convert.ToString(row.Cells["AccountNo"].Value)?.Trim();
                if (string.IsNullOrEmpty(number))
                    continue;
                IAccount account = row.Tag as IAccount ?? new CAccount(string.Empty, null, null);
                account.AccountNo = number;
                account.BankName = Convert.ToString(row.Cells["BankName"].Value);
                account.Currency = Convert.ToString(row.Cells["Currency"].Value);
                account.Description = Convert.ToString(row.Cells["Description"].Value);
                row.Tag = account;
                yield return Tuple.Create(account, Convert.ToBoolean(row.Cells["Main"].Value ?? false));
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0)
                return;
            if (grid.Columns[e.ColumnIndex].Name == "Main" && Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value ?? false))
            {
                filling = true;
                foreach (DataGridViewRow row in grid.Rows)
                    if (row.Index != e.RowIndex)
                        row.Cells["Main"].Value = false;
                filling = false;
            }
            MarkChanged();
        }

        private void MarkChanged()
        {
            changed = true;
            AccounsListChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
