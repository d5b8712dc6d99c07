/*
 * Hosts the currency grid and forwards validated rows to the view model for saving. It closes its
 * parent window with true after Use and with false on Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.ViewLayer.Helpers;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>The currency dictionary window; closed with true when a currency was picked to use.</summary>
    public partial class CurrencyManagementView : UserControl
    {
        public CurrencyManagementView(ICurrencyRepository currencyRepository)
        {
            InitializeComponent();
            // ViewModelSource.Create builds a DevExpress POCO proxy of the view model, and
            // ViewModel reads it back from DataContext.
            DataContext = ViewModelSource.Create(() => new CurrencyManagementViewModel(currencyRepository));
        }

        public CurrencyManagementViewModel ViewModel => DataContext as CurrencyManagementViewModel;

        /// <summary>A row left in the grid is added or saved.</summary>
        private void CurrenciesView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // A row is added or saved only when the view model accepts it; otherwise nothing is
            // stored.
            if (ViewModel != null && ViewModel.CanAddOrUpdate(e))
            {
                ViewModel.AddOrUpdate(e);
            }
        }

        private void UseButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null || !ViewModel.CanUse())
            {
                return;
            }

            // Use runs before the window closes, so its work is finished before the caller sees
            // true.
            ViewModel.Use();
            WindowHelper.CloseParentWindow(this, true);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            WindowHelper.CloseParentWindow(this, false);
        }
    }
}
