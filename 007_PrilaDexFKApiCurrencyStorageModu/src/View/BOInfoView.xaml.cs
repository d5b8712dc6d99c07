/*
 * Hosts a grid of BODataModel rows bound to a BOInfoVM. Its cell validation enforces the account's
 * balance side and each row's allowed range.
 */
using PrilaDex.Common.Controls;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    /// <summary>
    /// Interaction logic for BOInfoView.xaml
    /// </summary>
    public partial class BOInfoView : UserControl, ICustomZoomAreas
    {
        public object DBHelper { get; private set; }
        public BOInfoVM VM;

        /// <summary>
        /// The view model is kept in VM for validation and set as DataContext for bindings.
        /// </summary>
        public BOInfoView(BOInfoVM VM)
        {
            InitializeComponent();
            this.VM = VM;
            DataContext = VM;
        }

        /// <summary>
        /// The side check runs before the range check. The outcome is written to the cell and to
        /// VM.IsFormValid, which reflects the last validated cell.
        /// </summary>
        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            var dataRow = e.Row as BODataModel;
            var gridControl = (sender as GridColumn).Parent as GridControl;
            var value = Convert.ToDecimal(e.Value);

            // Debit rejects negatives and Credit rejects positives. With Debit, -5 fails even
            // inside the row's range.
            if (VM.Account.CorrectBalanceSide == Enums.CorrectBalanceSide.Debit && value < 0
                || (VM.Account.CorrectBalanceSide == Enums.CorrectBalanceSide.Credit && value > 0))
            {
                VM.IsFormValid = e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = "Strona salda jest niezgodna z konfiguracją";
            }
            else if (value > dataRow.MaxBoValue || value < dataRow.MinBoValue)
            {
                VM.IsFormValid = e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = string.Format("Wartość nie odpowiada zakresowi wartości wynikającymi z zapisów ({0} - {1})", dataRow.MinBoValue, dataRow.MaxBoValue);
            }
            else
            {
                VM.IsFormValid = e.IsValid = true;
            }
        }
    }
}
