/*
 * Lets the user pick one bank account from a grid bound to the given CompanyBankInfoViewModel and
 * then closes the hosting window with a true result. The caller reads the choice afterwards
 * through SelectedBankAccount.
 */
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.ViewLayer.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for BankAccountSelectionView.xaml
    /// </summary>
    public partial class BankAccountSelectionView : UserControl
    {
        public CompanyBankInfoViewModel ViewModel { get; set; }

        private BankAccount selectedBankAccount;

        public BankAccountSelectionView(CompanyBankInfoViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            ViewModel = viewModel;
        }

        private void UseButton_Click(object sender, RoutedEventArgs e)
        {
            // This is null when the grid has no current row or its item is not a BankAccount, so
            // readers of SelectedBankAccount must handle null.
            selectedBankAccount = BankAccountsGrid.CurrentItem as BankAccount;

            WindowHelper.CloseParentWindow(this, true);
        }

        public BankAccount SelectedBankAccount
        {
            get
            {
                return selectedBankAccount;
            }
        }

        /// <summary>
        /// Opens the clicked button's context menu directly below the button rather than at the
        /// mouse position.
        /// </summary>
        private void DropDownButton_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = sender as Button;
            (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }
    }
}
