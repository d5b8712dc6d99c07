/*
 * Code-behind for a configuration control with two account grids, one for storage accounts and one
 * for transfer opposite accounts, which share the same handlers and are told apart by grid name.
 * Cell validation asks the view model whether an entered account is valid and copies the result
 * into VM.IsFormDataValid. While an account is typed into the blank row, the cell-changing handler
 * adds or removes a blank row. Focusing the save button validates the whole form, and the
 * start-date validator checks the date against the view model's range.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;
    using PrilaDex.Common.Controls;
    using PrilaDex.FK.Api.CurrencyStorageModule.Model;
    using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
    using System;
    using System.Linq;
    using System.Windows;

    /// <summary>   Interaction logic for ConfigurationView.xaml   </summary>
    public partial class ConfigurationView : System.Windows.Controls.UserControl, ICustomZoomAreas
    {
        public readonly ConfigurationVM VM;

        public ConfigurationView(ConfigurationVM VM)
        {
            this.InitializeComponent();
            this.DataContext = this.VM = VM;
        }

        /// <summary>
        /// Any grid not named StorageAccountsGridControl is treated as the transfer opposite grid.
        /// Both outcomes write VM.IsFormDataValid, so the most recently validated cell sets that
        /// flag.
        /// </summary>
        private void AccountColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            AccountModel account = (e.Row as AccountModel);
            GridControl ctrl = (sender as GridColumn).Parent as GridControl;
            if(ctrl.Name == "StorageAccountsGridControl") {
                // A value is checked only when it is non-null, differs from the current cell
                // value, and is non-empty or sits in an existing row. For example, an empty string
                // in a new row passes, but the same empty string in an existing row goes to the
                // view model.
                if (e.Value != null && (!account.IsNew || e.Value.ToString() != "") && !e.Value.Equals(e.CellValue)) {
                    if (!VM.IsStorageAccountValid(e.Value?.ToString(), "")) {
                        e.IsValid = VM.IsFormDataValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = "Konto musi być walutowe, bilansowe, nierozrachunkowe, na ostatnim poziomie analityki. Może występować na liście tylko raz.";
                    }
                    else e.IsValid = VM.IsFormDataValid = true;
                } else {
                    e.IsValid = VM.IsFormDataValid = true;
                    e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.None;
                    e.ErrorContent = "";
                }
            } else {
                if (e.Value != null && (!account.IsNew || e.Value.ToString() != "") && !e.Value.Equals(e.CellValue)) {
                    if (!VM.IsTransferOppositeAccountValid(e.Value?.ToString(), "")) {
                        e.IsValid = VM.IsFormDataValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = "Konto musi być walutowe, na ostatnim poziomie analityki. Może występować na liście tylko raz.";
                    }
                    else e.IsValid = VM.IsFormDataValid = true;
                } else {
                    e.IsValid = VM.IsFormDataValid = true;
                    e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.None;
                    e.ErrorContent = "";
                }
            }
        }

        /// <summary>
        /// Acts only on the Account column of the row that is still blank (empty account and
        /// ElementId 0); cnt counts such rows. For example, typing "20" then "201" in the only
        /// blank row adds one row, and deleting back to "20" removes it again.
        /// </summary>
        private void view_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            var v = sender as DevExpress.Xpf.Grid.TableView;
            if (v.Grid.Name.Equals(nameof(StorageAccountsGridControl))) {
                if (e.Column.FieldName == "Account" && string.IsNullOrEmpty(this.VM.SelectedStorageAccount.Account) && this.VM.SelectedStorageAccount.ElementId == 0) {
                    var cnt = this.VM.StorageAccounts.Count(x => string.IsNullOrEmpty(x.Account) && x.ElementId == 0);
                    if (e.Value.ToString().Length >= 3 && cnt <= 1) { // add new
                        this.VM.AddNewStorageAccount();
                    }
                    else if (e.Value.ToString().Length < 3 && cnt > 1) { // remove row (new)
                        this.VM.StorageAccounts.RemoveAt(this.VM.StorageAccounts.Count - 1);
                        // The row that is now last gets IsNew back, so validation again lets its
                        // empty account pass.
                        this.VM.StorageAccounts.Last().IsNew = true;
                    }
                }
            }
            else {
                // Same rules as the storage grid, applied to the transfer opposite accounts.
                if (e.Column.FieldName == "Account" && string.IsNullOrEmpty(this.VM.SelectedTransferOppositeAccount.Account) && this.VM.SelectedTransferOppositeAccount.ElementId == 0) {
                    var cnt = this.VM.TransferOppositeAccounts.Count(x => string.IsNullOrEmpty(x.Account) && x.ElementId == 0);
                    if (e.Value.ToString().Length >= 3 && cnt <= 1) { // add new
                        this.VM.AddNewTransferOppositeAccount();
                    }
                    else if (e.Value.ToString().Length < 3 && cnt > 1) { // remove row (new)
                        this.VM.TransferOppositeAccounts.RemoveAt(this.VM.TransferOppositeAccounts.Count - 1);
                        this.VM.TransferOppositeAccounts.Last().IsNew = true;
                    }
                }
            }
        }

        /// <summary>
        /// Validates the whole form when the save button gets focus, before a click on it
        /// completes.
        /// </summary>
        private void SaveBtn_GotFocus(object sender, RoutedEventArgs e) // zapisz
        {
            VM.ValidateForm(true);
        }

        /// <summary>Zmiana daty</summary>
        private void StartDate_DateEdit_Validate(object sender, ValidationEventArgs e)
        {
            // VM is assigned only after InitializeComponent, so validation raised during loading
            // would find the field null.
            if(!this.IsInitialized)
                return;

            // Cleared first, so a valid date or a missing range leaves no stale message.
            VM.StorageStartDateErrorText = string.Empty;
            // If either bound is missing, the date is accepted without a check.
            if (VM.MinStartDate != null && VM.MaxStartDate != null) {
                var d = e.Value as DateTime?;
                // Both bounds are inclusive, so they pass, and a cleared (null) date fails.
                if (d == null || (d < VM.MinStartDate || d > VM.MaxStartDate)) {
                    e.IsValid = false;
                    // The same message goes to the editor and to VM.StorageStartDateErrorText,
                    // with dates formatted yyyy-MM-dd.
                    e.ErrorContent = VM.StorageStartDateErrorText = "Data początkowa musi mieścić się w zakresie roku obrachunkowego od " + VM.MinStartDate.Value.ToString("yyyy-MM-dd") + " do " + VM.MaxStartDate.Value.ToString("yyyy-MM-dd");
                }
            }
        }
    }
}
