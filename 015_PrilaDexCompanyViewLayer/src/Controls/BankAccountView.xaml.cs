/*
 * Hosts a bank account editor whose view model is built here from the injected services and kept
 * only in DataContext. The view model's Saved event closes the parent window with true, and the
 * cancel button closes it with false.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Company.ViewLayer.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for BankAccountView.xaml
    /// </summary>
    public partial class BankAccountView : UserControl
    {
        public BankAccountView(ICompanyBankInfoService companyBankInfoService, ICurrencyRepository currencyRepository, 
            IViewProvider viewProvider)
        {
            InitializeComponent();
            // ViewModelSource.Create builds the DevExpress POCO proxy type of BankAccountViewModel
            // rather than an instance of the plain class.
            ViewModel = ViewModelSource.Create(() => new BankAccountViewModel(
                companyBankInfoService,
                currencyRepository,
                viewProvider));

            ViewModel.Saved += (s, e) =>
            {
                WindowHelper.CloseParentWindow(this, true);
            };
        }

        public BankAccountViewModel ViewModel
        {
            get
            {
                // Returns null if DataContext has since been replaced by anything other than a
                // BankAccountViewModel.
                return DataContext as BankAccountViewModel;
            }
            private set
            {
                DataContext = value;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            WindowHelper.CloseParentWindow(this, false);
        }
    }
}
